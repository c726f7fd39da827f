/*
 * Marks a controller as an ajax API and also serves as its route template, action filter and
 * exception filter. Actions answer only POST; any other verb gets 404 before the action runs.
 * Successful object results and empty results are rewritten into AjaxResult envelopes. For ajax
 * requests, exceptions become envelopes coded 400, 401 or 500, chosen by the exception
 * GetKnownException picks from the inner-exception chain.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Moonlit;
using Moonlit.AspNetCore.Core.Utilities;
using System;

namespace Sysato.AspNetCore
{
    public class WebConsoleControllerAttribute : ApiControllerAttribute, IActionFilter, IExceptionFilter, IRouteTemplateProvider
    {
        public WebConsoleControllerAttribute(string template)
        {
            Template = template;
        }
        public WebConsoleControllerAttribute()
        {
        }

        /// <summary>
        /// Used with the parameterless constructor; e.g. OrdersController.List maps to
        /// api/Orders/List.
        /// </summary>
        public string Template { get; set; } = "api/[controller]/[action]";

        /// <summary>
        /// Never assigned, so the route has no explicit order or name; both are null.
        /// </summary>
        int? IRouteTemplateProvider.Order
        {
            get;
        }

        string IRouteTemplateProvider.Name
        {
            get;
        }

        public void OnActionExecuting(ActionExecutingContext context)
        {
            // Setting Result here short-circuits the action, so GET, PUT and other verbs return
            // 404 without running it; lowercasing makes "POST" and "post" equal.
            if (context.HttpContext.Request.Method.ToLowerInvariant() != "post")
            {
                context.Result = new NotFoundResult();
            }
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            if (context.ActionDescriptor is ControllerActionDescriptor)
            {
                switch (context.Result)
                {
                    // A successful ObjectResult becomes a 200-coded envelope holding only its Value;
                    // an error one from a helper such as BadRequest keeps its status and payload.
                    case ObjectResult objectResult when (objectResult.StatusCode ?? StatusCodes.Status200OK) < StatusCodes.Status400BadRequest:
                        // Example: Created(url, item) has status 201, below 400, so it becomes an
                        // envelope with code 200 and data item; the new JsonResult sets no status,
                        // so the 201 is not carried over.
                        context.Result = new JsonResult(AjaxResult.Create(context.HttpContext.TraceIdentifier, objectResult.Value));
                        break;
                    case NoContentResult _:
                    case EmptyResult _:
                        // Actions that return nothing still send an envelope, with an empty string
                        // as data; other result types, such as JsonResult or status-code results,
                        // are left unchanged.
                        context.Result = new JsonResult(AjaxResult.Create(context.HttpContext.TraceIdentifier, ""));
                        break;
                }
            }
        }
        public void OnException(ExceptionContext context)
        {
            // Exceptions from non-ajax requests are not handled here and go on to other handlers.
            if (context.HttpContext.Request.IsAjax())
            {
                var logger = context.HttpContext.RequestServices.GetRequiredService<ILogger<WebConsoleControllerAttribute>>();
                var exception = GetKnownException(context);
                logger.LogError(exception, "fail in ajax request");

                switch (exception)
                {
                    case MoonlitValidationException validationException:
                        // The message comes from GetBaseException of the chosen exception, meaning
                        // its innermost inner exception, not necessarily the one that matched.
                        AjaxResult badResult = AjaxResult.Create(context.HttpContext.TraceIdentifier, AjaxResult.CodeBadRequestServerError, exception.GetBaseException().Message);
                        context.Result = new JsonResult(badResult);
                        break;
                    case UnauthorizedAccessException unAccessException:
                        AjaxResult unAccessResult = AjaxResult.Create(context.HttpContext.TraceIdentifier, AjaxResult.UnauthorizationError, exception.GetBaseException().Message);
                        // When an authentication context exists, its login URL is returned in
                        // extend_data.
                        var authencationContext = HttpContextUtility.GetAuthencationContext(context.HttpContext);
                        if (authencationContext != null)
                        {
                            unAccessResult.ExtendData = authencationContext.LoginUrl;
                        }
                        context.Result = new JsonResult(unAccessResult);
                        break;
                    // Business exceptions are found by GetKnownException but have no case of their
                    // own, so they fall through to a 500.
                    default:
                        Console.WriteLine(exception.ToString());
                        AjaxResult errorResult = AjaxResult.Create(context.HttpContext.TraceIdentifier, AjaxResult.CodeInternalServerError, exception.GetBaseException().Message);
                        context.Result = new JsonResult(errorResult);
                        break;
                }
            }
        }

        private static Exception GetKnownException(ExceptionContext context)
        {
            Exception exception = context.Exception;
            // Walks the inner exceptions one at a time and stops at the first recognised type.
            while (exception != null)
            {
                switch (exception)
                {
                    case MoonlitValidationException moonlitValidationException:
                        return moonlitValidationException;
                    case UnauthorizedAccessException unAccessException:
                        return unAccessException;
                    case MoonlitBusinessException moonlitBusinessException:
                        return moonlitBusinessException;
                    default:
                        // Example: an AggregateException wrapping a MoonlitValidationException
                        // returns the validation exception on the second pass; for a chain A→B
                        // where B has no inner exception and neither is recognised, A, the
                        // outermost, is returned.
                        var baseException = exception.InnerException ?? exception;
                        // At the innermost level this is the exception itself; returning here ends
                        // the loop, which would otherwise never finish.
                        if (baseException == exception)
                        {
                            return context.Exception;
                        }
                        exception = baseException;
                        break;
                }
            }
            // Reached only when context.Exception is null.
            return context.Exception;
        }
    }
}
