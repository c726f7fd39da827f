/*
 * Checks authorization at three levels. ExampleAuthorizationTests send real requests through
 * ExampleFactory, signing in with headers. ResourceActionAuthTests read the guard of sample
 * controller methods through reflection and run the policy handler against hand-built endpoints.
 * AuthorizeInterceptorTests wrap sample services in Castle proxies, each backed by its own
 * in-memory token store and HTTP context.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Reflection;
using System.Security.Claims;
using Castle.DynamicProxy;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Moonlit;
using SignIn;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.FeatureProviders.DynamicControllerGeneration.Interceptors;
using Sysato.AspNetCore.Utility;
using Sysato.Passport;
using Xunit;

namespace Sysato.AspNetCore.Tests;

/// <summary>
/// The collection shares one running app and its singleton token store, which is keyed by sid. Each
/// test therefore signs in with its own user id so that stored privileges do not mix.
/// </summary>
[Collection("example")]
public class ExampleAuthorizationTests(ExampleFactory factory)
{
    static (string, string) User(string id) => ("X-User-Id", id);
    static (string, string) Permissions(string list) => ("X-Permissions", list);

    [Fact]
    public async Task A_request_without_a_user_is_challenged()
    {
        // With no X-User-Id, sign-in gives no result, and the policy answers with a challenge.
        Assert.Equal(HttpStatusCode.Unauthorized, (await factory.Send(HttpMethod.Post, "/api/example/list")).Status);
    }

    [Fact]
    public async Task A_user_without_the_action_permission_is_forbidden()
    {
        // User 2 holds only example:create, while List needs example:list.
        Assert.Equal(HttpStatusCode.Forbidden, (await factory.Send(HttpMethod.Post, "/api/example/list", null, User("2"), Permissions("example:create"))).Status);
    }

    [Fact]
    public async Task A_user_with_the_action_permission_gets_the_envelope()
    {
        // The capitalised privilege "Example:List" is still accepted for the list action.
        Assert.Equal(200, (int)(await factory.Post("/api/example/list", null, User("3"), Permissions("Example:List")))["code"]);
    }

    [Fact]
    public async Task An_anonymous_action_is_served_without_a_user()
    {
        // With no user header, the anonymous action still answers, and its user field is null.
        var result = await factory.Post("/api/example/identity", null, ("X-Forwarded-For", "203.0.113.5"));

        Assert.Equal(200, (int)result["code"]);
        Assert.Equal(Newtonsoft.Json.Linq.JTokenType.Null, result["data"]["user"].Type);
    }

    [Fact]
    public async Task Identity_gives_the_signed_in_user()
    {
        // The id header is read back as the number 42, and the name and role headers pass through
        // unchanged.
        var user = (await factory.Post("/api/example/identity", null, User("42"), ("X-User-Name", "alice"), ("X-User-Role", "admin"),
            ("X-Forwarded-For", "203.0.113.5")))["data"]["user"];

        Assert.Equal((42L, "alice", "admin"), ((long)user["id"], (string)user["name"], (string)user["role"]));
    }

    [Fact]
    public async Task A_proxied_call_needs_its_named_privilege()
    {
        // The test sends this header and expects the refusal below as a JSON envelope.
        var ajax = ("X-Requested-With", "XMLHttpRequest");

        // Both privileges are needed here: example:report clears the controller policy, and
        // report/export clears the ReportService proxy.
        var allowed = await factory.Post("/api/example/report", null, ajax, User("5"), Permissions("example:report,report/export"));
        Assert.Equal((200, "exported"), ((int)allowed["code"], (string)allowed["data"]));

        // User 6 passes the controller policy but is refused inside the proxy, which gives code
        // 401 with "/login" in extend_data.
        var denied = await factory.Post("/api/example/report", null, ajax, User("6"), Permissions("example:report"));
        Assert.Equal((401, "/login"), ((int)denied["code"], (string)denied["extend_data"]));
    }
}

public class ResourceActionAuthTests
{
    /// <summary>
    /// In default mode, every public method is guarded unless it is exempt.
    /// </summary>
    [Resource("user"), ResourceAuthorize]
    public class UserController
    {
        public void GetList() { }
        [Display(Name = "删除用户")] public void Delete() { }
        [AllowAnonymous] public void Open() { }
        [Authorize] public void SignedIn() { }
    }

    /// <summary>
    /// With IsDefaultAction false, only methods marked ResourceAction are guarded.
    /// </summary>
    [Resource("audit"), ResourceAuthorize(IsDefaultAction = false)]
    public class AuditController
    {
        [ResourceAction] public void Review() { }
        public void Read() { }
    }

    [ResourceAuthorize]
    public class NoResourceController
    {
        public void Run() { }
    }

    static ResourceActionAuth Auth<T>(string method) => ResourceActionAuth.GetResourceActionAuth(typeof(T).GetMethod(method));

    [Fact]
    public void Guards_actions_by_mode_and_exemptions()
    {
        // The resource name is the resource, a colon, then the camel-cased method: GetList gives
        // "user:getList". Without a Display name, the display name is the method name.
        Assert.Equal(("user:getList", "GetList"), (Auth<UserController>("GetList").ResourceName, Auth<UserController>("GetList").DisplayName));
        Assert.Equal(("user:delete", "删除用户"), (Auth<UserController>("Delete").ResourceName, Auth<UserController>("Delete").DisplayName));
        Assert.Null(Auth<UserController>("Open"));
        Assert.Null(Auth<UserController>("SignedIn"));
        Assert.Equal("audit:review", Auth<AuditController>("Review").ResourceName);
        Assert.Null(Auth<AuditController>("Read"));
        // A controller without a Resource mark gives null here, although the handler throws for
        // it.
        Assert.Null(Auth<NoResourceController>("Run"));
    }

    static AuthorizationHandlerContext HandlerContext<T>(string method)
    {
        var http = new DefaultHttpContext();
        // The handler finds the action through this descriptor in the endpoint metadata.
        var descriptor = new ControllerActionDescriptor { ControllerTypeInfo = typeof(T).GetTypeInfo(), MethodInfo = typeof(T).GetMethod(method) };
        http.SetEndpoint(new Endpoint(null, new EndpointMetadataCollection(descriptor), method));
        return new AuthorizationHandlerContext(new[] { new ResourceActionAuthorizeRequirement() }, new ClaimsPrincipal(), http);
    }

    [Fact]
    public async Task Handler_passes_unguarded_actions_and_refuses_a_controller_without_a_resource()
    {
        var handler = new ResourceActionAuthorizeRequirementHandler();

        var open = HandlerContext<UserController>("Open");
        await handler.HandleAsync(open);
        Assert.True(open.HasSucceeded);

        await Assert.ThrowsAsync<MoonlitFaultException>(() => handler.HandleAsync(HandlerContext<NoResourceController>("Run")));

        // With no endpoint, the handler neither succeeds nor throws.
        var noEndpoint = new AuthorizationHandlerContext(new[] { new ResourceActionAuthorizeRequirement() }, new ClaimsPrincipal(), new DefaultHttpContext());
        await handler.HandleAsync(noEndpoint);
        Assert.False(noEndpoint.HasSucceeded);
    }
}

public class AuthorizeInterceptorTests
{
    public class OpenService
    {
        public virtual string Run() => "run";
    }

    [SysatoAuthorize("Report")]
    public class GuardedService
    {
        [AllowAnonymous] public virtual string Anonymous() => "anonymous";
        public virtual string SignedIn() => "signed in";
        [SysatoActionAuthorize("Export")] public virtual string Export() => "export";
        [SysatoActionAuthorize] public virtual string Audit() => "audit";
    }

    [SysatoAuthorize]
    public class NoFunctionService
    {
        [SysatoActionAuthorize("Export")] public virtual string Export() => "export";
    }

    /// <summary>
    /// Nobody has no sid and is not authenticated. Seven has sid 7, and its authentication type
    /// makes it authenticated.
    /// </summary>
    static readonly ClaimsPrincipal Nobody = new(new ClaimsIdentity());
    static readonly ClaimsPrincipal Seven = new(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Sid, "7") }, "test"));

    /// <summary>
    /// Each proxy gets a fresh store holding only these privileges. The interceptor reads that
    /// store from the context's RequestServices.
    /// </summary>
    static T Proxy<T>(ClaimsPrincipal user, params string[] privileges) where T : class
    {
        var store = new InMemoryAuthorizeTokenStore();
        store.SetAccess(user, new AuthorizeToken { Privileges = privileges });
        var http = new DefaultHttpContext { User = user, RequestServices = new ServiceCollection().AddSingleton<IAuthorizeTokenStore>(store).BuildServiceProvider() };
        var interceptor = new AuthorizeInterceptor(new HttpContextAccessor { HttpContext = http }, NullLoggerFactory.Instance);
        return new ProxyGenerator().CreateClassProxy<T>(interceptor);
    }

    [Fact]
    public void Open_and_anonymous_methods_need_no_user()
    {
        Assert.Equal("run", Proxy<OpenService>(Nobody).Run());
        Assert.Equal("anonymous", Proxy<GuardedService>(Nobody).Anonymous());
    }

    [Fact]
    public void A_method_without_an_action_attribute_needs_a_signed_in_user()
    {
        Assert.Throws<UnauthorizedAccessException>(() => Proxy<GuardedService>(Nobody).SignedIn());
        Assert.Equal("signed in", Proxy<GuardedService>(Seven).SignedIn());
    }

    [Fact]
    public void A_named_action_needs_the_lower_cased_function_slash_action_privilege()
    {
        // The privilege is the function and action lower-cased, so "report/export" passes and a
        // bare "export" does not. A service with no function needs only the action, and an unnamed
        // action takes the method name, giving "report/audit".
        Assert.Equal("export", Proxy<GuardedService>(Seven, "report/export").Export());
        Assert.Throws<UnauthorizedAccessException>(() => Proxy<GuardedService>(Seven, "export").Export());
        Assert.Equal("export", Proxy<NoFunctionService>(Seven, "export").Export());
        Assert.Equal("audit", Proxy<GuardedService>(Seven, "report/audit").Audit());
        Assert.Throws<UnauthorizedAccessException>(() => Proxy<GuardedService>(Seven).Audit());
    }

    [Fact]
    public void Token_store_extensions_need_a_sid_and_a_token()
    {
        var store = new InMemoryAuthorizeTokenStore();
        // The store is keyed by sid, so nothing is stored for Nobody: its access is empty, and
        // only a null action passes CanAccess. Seven was never stored and gets nothing.
        store.SetAccess(Nobody, new AuthorizeToken { Privileges = new[] { "a" } });

        Assert.Empty(store.GetAccess(Nobody));
        Assert.True(store.CanAccess(Nobody, null));
        Assert.False(store.CanAccess(Nobody, "a"));
        Assert.False(store.CanAccess(Seven, "a"));
        Assert.Empty(store.GetAccess(Seven));
    }
}
