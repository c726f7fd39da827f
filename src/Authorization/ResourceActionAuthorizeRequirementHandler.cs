/*
 * Authorization handler that decides ResourceActionAuthorizeRequirement for controller actions. It
 * finds the action's MethodInfo from the endpoint and asks ResourceActionAuth for its permission
 * name. It succeeds when no check applies, or when IAuthorizeService shows the current user holds
 * that permission. It never calls Fail, so in every other case the requirement just stays unmet.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Moonlit;
using Moonlit.DependencyInjection;

namespace Sysato.AspNetCore.Authorization;

public class ResourceActionAuthorizeRequirementHandler : AuthorizationHandler<ResourceActionAuthorizeRequirement>,
    ISingletonDependency, IDisposable
{
    protected override async Task HandleRequirementAsync(AuthorizationHandlerContext context,
        ResourceActionAuthorizeRequirement requirement)
    {
        var httpContext = GetHttpContext(context);

        // Without an HttpContext the requirement stays unmet.
        if (httpContext == null)
        {
            return;
        }

        var endpoint = httpContext.GetEndpoint();

        // Without an endpoint there is no action to check, so the requirement stays unmet.
        var controllerActionDescriptor = endpoint?.Metadata.GetMetadata<ControllerActionDescriptor>();

        if (controllerActionDescriptor == null)
        {
            return;
        }

        // A controller reached through this policy must carry ResourceAttribute; otherwise the
        // request throws instead of being denied.
        if (controllerActionDescriptor.ControllerTypeInfo.GetCustomAttribute<ResourceAttribute>() == null)
        {
            throw new MoonlitFaultException(controllerActionDescriptor.ControllerTypeInfo.Name + "未包含 ResourceAttribute");
        }

        var resourceActionAuth = ResourceActionAuth.GetResourceActionAuth(controllerActionDescriptor.MethodInfo);

        if (resourceActionAuth == null)
        {
            context.Succeed(requirement);
            return;
        }

        var resourceName = resourceActionAuth.ResourceName;

        // The service is resolved from the request's services, so a scoped IAuthorizeService comes
        // from the current request scope.
        var authorizeService = httpContext.RequestServices.GetRequiredService<IAuthorizeService>();

        if (await authorizeService.HasCurrentUserPermission(resourceName))
        {
            context.Succeed(requirement);
        }
    }

    private static HttpContext GetHttpContext(AuthorizationHandlerContext context)
    {
        // Resource is an AuthorizationFilterContext under MVC filters and the HttpContext itself
        // under endpoint routing.
        if (context.Resource is AuthorizationFilterContext filterContext)
        {
            return filterContext.HttpContext;
        }

        return context.Resource as HttpContext;
    }

    /// <inheritdoc />
    public void Dispose()
    {
    }
}
