/*
 * Reports the client IP address and user name of the current request; for loopback connections the
 * first X-Forwarded-For entry wins, then X-Real-IP, and otherwise the connection's own address is
 * returned as text.
 */
using System.Net;
using Microsoft.AspNetCore.Http;

namespace Moonlit.AspNetCore.Core
{
    public class AspNetCoreRemoteAccessor:IRemoteAccessor
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        public  AspNetCoreRemoteAccessor(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }
        public  string? IpAddress
        {
            get
            {
                string[] headerReal=null;
                var remoteIpAddress = _httpContextAccessor.HttpContext?.Connection.RemoteIpAddress;
                // Only a proxy on this machine is trusted to set the forwarding headers; any other
                // caller could write them.
                var fromProxy = remoteIpAddress != null && IPAddress.IsLoopback(remoteIpAddress);
                if (fromProxy && _httpContextAccessor.HttpContext.Request.Headers.TryGetValue(
    "X-Forwarded-For", out var headers))
                {
                    headerReal = headers.ToString().Split(',').Select(x => x.Trim()).ToArray();
                   
                }
               
                if (fromProxy && _httpContextAccessor.HttpContext.Request.Headers.TryGetValue(
    "X-Real-IP", out var headersip))
                {
                    // The ??= keeps a list already taken from X-Forwarded-For, so X-Real-IP is
                    // used only when that header was absent.
                    headerReal ??= new[] { headersip.ToString() };
                }
                if (headerReal != null && headerReal.Any())
                {
                    return headerReal.First();
                }

                return remoteIpAddress?.ToString();
            }
        }

        public  string? Name => _httpContextAccessor.HttpContext.User?.Identity?.Name;
    }
}
