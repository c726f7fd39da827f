using System.Net;

namespace Sysato.AspNetCore
{
    /// <summary>
    /// Supplies the address the current request came from.
    /// </summary>
    public interface IRemoteClientInfoProvider
    {
        IPAddress? GetReportAddress();
    }
}
