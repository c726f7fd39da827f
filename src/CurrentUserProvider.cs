/*
 * Builds a CurrentUser from the authenticated principal of the current HTTP request, using its
 * Sid, Name and Role claims, and returns null otherwise.
 */
using Microsoft.AspNetCore.Http;
using Moonlit.DependencyInjection;
using System.Security.Claims;

namespace Sysato.AspNetCore;

public class CurrentUserProvider : ICurrentUserProvider, IScopedDependency
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public CurrentUserProvider(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    public CurrentUser? GetCurrentUser()
    {
        // A missing context or identity counts as unauthenticated, so the method falls through to
        // null.
        if (_httpContextAccessor.HttpContext?.User.Identity?.IsAuthenticated ?? false)
        {
            var id = _httpContextAccessor.HttpContext?.User.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Sid);
            var name = _httpContextAccessor.HttpContext?.User.Claims
                .FirstOrDefault(x => x.Type == ClaimTypes.Name);
            var role = _httpContextAccessor.HttpContext?.User.Claims
                .FirstOrDefault(x => x.Type == ClaimTypes.Role);
            // The Sid claim text is converted to a 64-bit id, and only the first claim of each
            // type is used, so a second role is ignored.
            return new CurrentUser(Convert.ToInt64(id.Value), name.Value, role.Value);
        }

        return null;
    }
}
