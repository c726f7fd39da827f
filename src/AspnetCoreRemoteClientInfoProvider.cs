/*
 * Returns the remote IP address of the connection behind the current HTTP request, read through
 * the injected context accessor.
 */
using Microsoft.AspNetCore.Http;
using Moonlit.DependencyInjection;
using System.Net;

namespace Sysato.AspNetCore
{
    public class AspnetCoreRemoteClientInfoProvider:IRemoteClientInfoProvider,ITransientDependency
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public AspnetCoreRemoteClientInfoProvider(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

       

        public  IPAddress? GetReportAddress()
        {
          // The address comes straight from the connection, so no forwarding header is consulted.
          return _httpContextAccessor.HttpContext.Connection.RemoteIpAddress;
        }
    }
}
