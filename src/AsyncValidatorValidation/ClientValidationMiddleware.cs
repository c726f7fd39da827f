using System;
using System.Threading.Tasks;
using Sysato.AspNetCore.HttpAccessLog;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Sysato.AspNetCore.AsyncValidatorValidation;

/// <summary>
/// Takes a logger of HttpAccessLogMiddleware's category and never uses it.
/// </summary>
[Moonlit.Logging.LogAttribute("http_access")]
public class ClientValidationMiddleware
{
    private readonly RequestDelegate _next;
    private ILogger _logger;

    public ClientValidationMiddleware(RequestDelegate next, ILogger<HttpAccessLogMiddleware> logger)
    {
        _next = next;
        _logger = logger;
    }

    public async Task Invoke(HttpContext context)
    {
        // Sets the factory on every request, in the request's Items, so it applies only to that
        // request.
        context.SetInvalidModelStateReponseFactory(new SysatoProtocol.CsdkInvalidModelStateResponseFactory());

        await this._next(context);
    }
}

/// <summary>
/// Items key shared by the setter and the getter. They must stay identical.
/// </summary>
static class HttpContextUtility
{
    public static void SetInvalidModelStateReponseFactory(this HttpContext httpContext, SysatoProtocol.IInvalidModelStateResponseFactory invalidModelStateReponseFactory)
    {
        httpContext.Items["InvalidModelStateReponseFactory"] = invalidModelStateReponseFactory;
    }

    public static SysatoProtocol.IInvalidModelStateResponseFactory GetInvalidModelStateReponseFactory(this HttpContext httpContext)
    {
        return httpContext.Items["InvalidModelStateReponseFactory"] as SysatoProtocol.IInvalidModelStateResponseFactory;
    }

}
