// Stand-in for the platform's sign-in service, which can't be had here: it signs a request in from
// its headers (X-User-Id, X-User-Name, X-User-Role, X-Permissions as a comma list) and keeps the
// user's privileges in an in-memory token store. A request without X-User-Id is not signed in.
using System.Collections.Concurrent;
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Sysato.AspNetCore;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.Utility;
using Sysato.Passport;

namespace SignIn
{
    public static class HeaderSignInExtensions
    {
        public const string Scheme = "Header";

        public static IServiceCollection AddHeaderSignIn(this IServiceCollection services)
        {
            services.AddAuthentication(Scheme).AddScheme<AuthenticationSchemeOptions, HeaderAuthenticationHandler>(Scheme, null);
            services.AddSingleton<IAuthorizeTokenStore, InMemoryAuthorizeTokenStore>();
            services.AddScoped<IAuthorizeService, TokenStoreAuthorizeService>();
            return services;
        }
    }

    public class HeaderAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
        : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
    {
        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            var id = Request.Headers["X-User-Id"].ToString();
            if (string.IsNullOrEmpty(id))
            {
                return Task.FromResult(AuthenticateResult.NoResult());
            }

            var principal = new ClaimsPrincipal(new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.Sid, id),
                new Claim(ClaimTypes.Name, Request.Headers["X-User-Name"].ToString()),
                new Claim(ClaimTypes.Role, Request.Headers["X-User-Role"].ToString()),
            }, Scheme.Name));
            var privileges = Request.Headers["X-Permissions"].ToString()
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            Context.RequestServices.GetRequiredService<IAuthorizeTokenStore>()
                .SetAccess(principal, new AuthorizeToken { Privileges = privileges });

            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, Scheme.Name)));
        }
    }

    public class InMemoryAuthorizeTokenStore : IAuthorizeTokenStore
    {
        private readonly ConcurrentDictionary<string, AuthorizeToken> _tokens = new();

        public AuthorizeToken? Get(string sid) => _tokens.GetValueOrDefault(sid);

        public void Set(string sid, AuthorizeToken authorizeToken) => _tokens[sid] = authorizeToken;
    }

    /// <summary>
    /// The current user's permissions are the privileges of their token.
    /// </summary>
    public class TokenStoreAuthorizeService(IHttpContextAccessor httpContextAccessor, IAuthorizeTokenStore tokenStore) : IAuthorizeService
    {
        public Task<IList<string>> GetCurrentUserPermissions()
        {
            return Task.FromResult<IList<string>>(tokenStore.GetAccess(httpContextAccessor.HttpContext.User));
        }
    }
}
