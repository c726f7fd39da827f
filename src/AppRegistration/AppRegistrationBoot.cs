/*
 * Runs app registration as a startup step. Use blocks on SendRegistration, which opens a DI scope
 * and hands that scope's provider to SysatoAppRegistration.BootUp.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.Boot;

namespace Sysato.AspNetCore.AppRegistration;

class AppRegistrationBoot : IApplicationBoot
{
    /// <summary>
    /// Startup waits for the registration, so a failure stops it.
    /// </summary>
    public void Use(IApplicationBuilder app)
    {
        this.SendRegistration(app.ApplicationServices).GetAwaiter().GetResult();
    }

    private async Task SendRegistration(IServiceProvider sp) 
    {
        // The scope is disposed when SendRegistration ends, after BootUp has completed or thrown.
        using var scope = sp.CreateScope();

        await SysatoAppRegistration.BootUp(scope.ServiceProvider);
    }
}
