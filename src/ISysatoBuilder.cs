/*
 * Gives read-only access to a service collection and a MoonlitBuilder.
 */
using Microsoft.Extensions.DependencyInjection;
using Moonlit.App;

namespace Sysato.AspNetCore
{
    public interface ISysatoBuilder
    {
        IServiceCollection Services { get; }
        IMoonlitApplicationBuilder MoonlitBuilder { get; }
    }
}
