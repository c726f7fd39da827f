using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Sysato.AspNetCore.SysatoProtocol;

/// <summary>
/// Answers an invalid model with the AjaxResult envelope: code 400, the first error as the error,
/// and each invalid member's first error in member_errors.
/// </summary>
public class CsdkInvalidModelStateResponseFactory : IInvalidModelStateResponseFactory
{
    public IActionResult Execute(ActionContext actionContext)
    {
        var invalid = actionContext.ModelState
            .Where(x => x.Value.ValidationState == ModelValidationState.Invalid && x.Value.Errors.Count > 0)
            .ToDictionary(x => x.Key, x => x.Value.Errors[0].ErrorMessage);

        return new JsonResult(AjaxResult.Create(actionContext.HttpContext.TraceIdentifier,
            AjaxResult.CodeBadRequestServerError, invalid.Values.FirstOrDefault(), invalid));
    }
}
