/*
 * Stores a CsdkInvalidModelStateResponseFactory in HttpContext.Items on every request. The
 * ApiBehaviorOptions factory set by EnableClientValidation reads it back through
 * GetInvalidModelStateResponseFactory, and HttpContextUtility owns the shared Items key.
 */
using System;
using System.Threading.Tasks;
using Sysato.AspNetCore.HttpAccessLog;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Sysato.AspNetCore.AsyncValidatorValidation;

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
        // This is set before the next component runs, so any model validation later in the same
        // request sees it.
        context.SetInvalidModelStateResponseFactory(new SysatoProtocol.CsdkInvalidModelStateResponseFactory());

        await this._next(context);
    }
}

static class HttpContextUtility
{
    public static void SetInvalidModelStateResponseFactory(this HttpContext httpContext, SysatoProtocol.IInvalidModelStateResponseFactory invalidModelStateResponseFactory)
    {
        httpContext.Items["InvalidModelStateResponseFactory"] = invalidModelStateResponseFactory;
    }

    public static SysatoProtocol.IInvalidModelStateResponseFactory GetInvalidModelStateResponseFactory(this HttpContext httpContext)
    {
        // Returns null when nothing was stored or when the stored item has another type.
        return httpContext.Items["InvalidModelStateResponseFactory"] as SysatoProtocol.IInvalidModelStateResponseFactory;
    }

}
