using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.Boot;

namespace Sysato.AspNetCore.AppRegistration;

class AppRegistrationBoot : IApplicationBoot
{
    /// <summary>
    /// The task is not awaited, so startup continues and any failure is not observed here.
    /// </summary>
    public void Use(IApplicationBuilder app)
    {
        this.SendRegistration(app.ApplicationServices);
    }

    private async Task SendRegistration(IServiceProvider sp) 
    {
        using var scope = sp.CreateScope();

        await SysatoAppRegistration.BootUp(scope.ServiceProvider);
    }
}
