/*
 * Registers the SignalR DatasourceHub at the given URL, defaulting to /ws/hub/datasource, and
 * returns the same builder so that mapping calls can chain.
 */
using Sysato.AspNetCore.DataSource;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;

namespace Sysato.AspNetCore.Utility
{
    public static class HubRouteBuilderUtility
    {
        public static IEndpointRouteBuilder MapDataSource(this IEndpointRouteBuilder endpoints, string url=null)
        {
            endpoints.MapHub<DatasourceHub>(url??"/ws/hub/datasource");
            return endpoints;            
        }
    }
}
