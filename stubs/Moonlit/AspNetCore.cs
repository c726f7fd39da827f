// Stand-in for the Moonlit framework, which no registry serves: its ASP.NET Core utilities.
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Moonlit.AspNetCore.Core.Utilities
{
    public static class HttpRequestExtensions
    {
        /// <summary>
        /// True for a request sent with the header X-Requested-With: XMLHttpRequest.
        /// </summary>
        public static bool IsAjax(this HttpRequest request)
        {
            return request.Headers.XRequestedWith == "XMLHttpRequest";
        }
    }

    public static class HttpContextUtility
    {
        /// <summary>
        /// The authentication context that the host registered, else null.
        /// </summary>
        public static AuthencationContext? GetAuthencationContext(HttpContext httpContext)
        {
            return httpContext.RequestServices.GetService<AuthencationContext>();
        }
    }

    /// <summary>
    /// Where a user who is not signed in is sent.
    /// </summary>
    public class AuthencationContext
    {
        public string? LoginUrl { get; set; }
    }
}
