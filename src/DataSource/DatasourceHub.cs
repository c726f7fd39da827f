/*
 * SignalR hub that puts connections into groups named by tenant and relays change notices.
 */
using Microsoft.AspNetCore.SignalR;
using System.Threading.Tasks;

namespace Sysato.AspNetCore.DataSource
{
    public class DatasourceHub : Hub
    {
        public async Task NotifyConnected(string tenantName)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, tenantName);
        }

        public async Task RaiseChange(string id, string timestamp)
        {
            // Broadcasts to every connection, not only to the tenant group joined in
            // NotifyConnected.
            await Clients.All.SendAsync("Changed", id, timestamp);
        }
    }
}
