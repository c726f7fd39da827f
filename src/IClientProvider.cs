/*
 * Contract with one method that returns a ClientInfo.
 */
namespace Sysato.AspNetCore
{
    public interface IClientProvider
    {
        ClientInfo GetClientInfo();
    }
}
