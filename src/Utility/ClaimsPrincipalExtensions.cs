/*
 * Checks and stores per-session privileges in an IAuthorizeTokenStore, keyed on the principal's
 * first Sid claim. SetAccess saves a token under that Sid, CanAccess asks the stored token whether
 * it holds a role, and GetAccess lists its privileges. If a principal has no Sid, or no token is
 * stored, nothing is set, CanAccess returns false and GetAccess returns an empty array.
 */
using Sysato.Passport;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Security.Claims;

namespace Sysato.AspNetCore.Utility
{
    public static class ClaimsPrincipalExtensions
    {
        public static bool CanAccess(this HttpContext httpContext, string authorizeName)
        {
            // GetRequiredService throws if no IAuthorizeTokenStore is registered for the request.
            var authorizeTokenStore = httpContext.RequestServices.GetRequiredService<IAuthorizeTokenStore>();
            return authorizeTokenStore.CanAccess(httpContext.User, authorizeName);

        }
        public static void SetAccess(this IAuthorizeTokenStore authorizeTokenStore, ClaimsPrincipal claimsPrincipal, AuthorizeToken session)
        {
            var sidClaim = claimsPrincipal.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Sid);
            if (sidClaim == null)
            {
                return;
            }
            authorizeTokenStore.Set(sidClaim.Value, session);

        }
        public static bool CanAccess(this IAuthorizeTokenStore authorizeTokenStore, ClaimsPrincipal claimsPrincipal, string action)
        {
            if (action == null)
            {
                // A null action means no privilege is required, so access is granted even to a
                // principal without a Sid.
                return true;
            }
            var sidClaim = claimsPrincipal.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Sid);
            if (sidClaim == null)
            {
                return false;
            }
            var session = authorizeTokenStore.Get(sidClaim.Value);
            if (session == null)
            {
                return false;
            }
            // Access is granted only when the token's IsInRole accepts the action name.
            if (session.IsInRole(action))
            {
                return true;
            }
            return false;
        }
        public static string[] GetAccess(this IAuthorizeTokenStore authorizeTokenStore, ClaimsPrincipal claimsPrincipal)
        {
            var sidClaim = claimsPrincipal.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Sid);
            if (sidClaim == null)
            {
                return new string[] { };
            }
            var session = authorizeTokenStore.Get(sidClaim.Value);
            if (session == null)
            {
                return new string[] { };
            }
            return session.Privileges;
        }
    }
}
