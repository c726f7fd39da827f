/*
 * Builds and runs the example host. It registers MVC with the library's controllers as an
 * application part, the Moonlit services of both assemblies, header sign-in, the resource-action
 * policy, and ReportService as a proxy behind AuthorizeInterceptor. Form and permission builders
 * are registered before the app is built, because UseMoonlit later sends them. Authentication runs
 * before authorization in the pipeline, so the policy sees the signed-in user.
 */
using System.Reflection;
using Castle.DynamicProxy;
using Moonlit;
using Moonlit.AspNetCore.Core;
using Moonlit.AspNetCore.Core.Utilities;
using SignIn;
using Sysato.AspNetCore;
using Sysato.AspNetCore.AppRegistration;
using Sysato.AspNetCore.AsyncValidatorValidation;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.DynamicForm;
using Sysato.AspNetCore.Example;
using Sysato.AspNetCore.FeatureProviders.DynamicControllerGeneration.Interceptors;
using Sysato.AspNetCore.IntegratedMessage;
using Sysato.AspNetCore.Utility;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers()
    .AddNewtonsoftJson()
    .AddApplicationPart(typeof(AjaxResult).Assembly);
builder.Services.AddHttpContextAccessor();
// Both assemblies are scanned, so marked services and boots in the library and in this example are
// both picked up.
builder.Services.AddMoonlit(typeof(AjaxResult).Assembly, typeof(Program).Assembly);
builder.Services.EnableClientValidation();
builder.Services.AddSignalR();
builder.Services.AddTransient<IClientProvider, HttpHeaderClientProvider>();
builder.Services.AddTransient<IRemoteAccessor, AspNetCoreRemoteAccessor>();
// The "authentication" section is bound into a single shared AuthencationContext.
builder.Services.AddSingleton(builder.Configuration.GetSection("authentication").Get<AuthencationContext>());
builder.Services.AddHeaderSignIn();
builder.Services.AddResourceActionAuthorize();
builder.Services.AddTransient<AuthorizeInterceptor>();
// One generator is shared, so the proxy type is built once and reused; each scope still gets its
// own proxy with a freshly resolved interceptor.
var proxyGenerator = new ProxyGenerator();
builder.Services.AddScoped(sp => proxyGenerator.CreateClassProxy<ReportService>(sp.GetRequiredService<AuthorizeInterceptor>()));

// Sent over the message bus when UseMoonlit runs AppRegistrationBoot, and again on a ReRegistration notice.
SysatoAppRegistration.Register(SysatoAppRegister.Create(
    formBuilder: () => new FormRegistrationMessage { Forms = DynamicFormBuilder.CreateAll() },
    permissionBuilder: () => new PermissionRegistrationMessage
    {
        Permissions = typeof(ExampleController).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Select(ResourceActionAuth.GetResourceActionAuth)
            .Where(x => x != null)
            .Select(x => new ActionPermission(x.ResourceName, x.DisplayName))
            .ToList()
    }));

var app = builder.Build();

app.UseClientValidation();
// Must come before UseAuthorization; otherwise the policy would see an anonymous user and
// challenge every guarded call.
app.UseAuthentication();
app.UseAuthorization();
// Runs the boots, including the one that sends the registration messages, so the Register call
// above must happen before this line.
app.UseMoonlit();
app.MapControllers();
app.MapDataSource();

app.Run();
