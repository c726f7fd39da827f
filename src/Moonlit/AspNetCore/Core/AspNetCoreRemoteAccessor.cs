using Microsoft.AspNetCore.Http;
using static System.Net.Mime.MediaTypeNames;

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
                if (_httpContextAccessor.HttpContext.Request.Headers.TryGetValue(
    "X-Forwarded-For", out var headers))
                {
                    headerReal = headers.ToString().Split(',').Select(x => x.Trim()).ToArray();
                   
                }
               
                if (_httpContextAccessor.HttpContext.Request.Headers.TryGetValue(
    "X-Real-IP", out var headersip))
                {
                    headersip.ToString();  
                }
                if (headerReal != null && headerReal.Any())
                {
                    return headerReal.First();
                }

                return _httpContextAccessor.HttpContext?.Connection.RemoteIpAddress.ToString();
            }
        }

        public  string? Name => _httpContextAccessor.HttpContext.User?.Identity?.Name;
    }
}
