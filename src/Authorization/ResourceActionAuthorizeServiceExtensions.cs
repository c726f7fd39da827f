using Microsoft.Extensions.DependencyInjection;

namespace Sysato.AspNetCore.Authorization;

public static class ResourceActionAuthorizeServiceExtensions
{
    /// <summary>
    /// Registers the "ResourceActionAuthorize" policy that ResourceAuthorizeAttribute names. Its
    /// handler, ResourceActionAuthorizeRequirementHandler, is registered through its
    /// ISingletonDependency mark.
    /// </summary>
    public static IServiceCollection AddResourceActionAuthorize(this IServiceCollection services)
    {
        return services.AddAuthorization(options => options.AddPolicy("ResourceActionAuthorize",
            policy => policy.AddRequirements(new ResourceActionAuthorizeRequirement())));
    }
}
