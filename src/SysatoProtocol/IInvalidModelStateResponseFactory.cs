/*
 * Builds the result for an invalid model state; a null result falls back to
 * BadRequestObjectResult.
 */
using Microsoft.AspNetCore.Mvc;

namespace Sysato.AspNetCore.SysatoProtocol;

public interface IInvalidModelStateResponseFactory
{
    IActionResult Execute(ActionContext actionContext);
}
