using Moonlit;
using Moonlit.AspNetCore.Core;
using Moonlit.AspNetCore.Core.Utilities;
using Sysato.AspNetCore;
using Sysato.AspNetCore.AsyncValidatorValidation;
using Sysato.AspNetCore.Utility;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers()
    .AddNewtonsoftJson()
    .AddApplicationPart(typeof(AjaxResult).Assembly);
builder.Services.AddHttpContextAccessor();
builder.Services.AddMoonlit(typeof(AjaxResult).Assembly, typeof(Program).Assembly);
builder.Services.EnableClientValidation();
builder.Services.AddSignalR();
builder.Services.AddTransient<IClientProvider, HttpHeaderClientProvider>();
builder.Services.AddTransient<IRemoteAccessor, AspNetCoreRemoteAccessor>();
builder.Services.AddSingleton(builder.Configuration.GetSection("authentication").Get<AuthencationContext>());

var app = builder.Build();

app.UseClientValidation();
app.UseMoonlit();
app.MapControllers();
app.MapDataSource();

app.Run();
