/*
 * Fills a new ClientInfo from the X-CLIENT-VERSION and X-CLIENT-PLATFORM headers of the current
 * request, leaving each field at its default when its header is absent.
 */
using Microsoft.AspNetCore.Http;

namespace Sysato.AspNetCore
{
    public class HttpHeaderClientProvider:IClientProvider
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public HttpHeaderClientProvider(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }
        public  ClientInfo GetClientInfo()
        {
            HttpRequest request= _httpContextAccessor.HttpContext.Request;
             ClientInfo info=new ClientInfo();
            // A version value that is not an integer, such as "1.2", is skipped instead of causing
            // an error.
            if (request.Headers.TryGetValue("X-CLIENT-VERSION",out var clientVersion) && int.TryParse(clientVersion, out var version))
            {
                info.Version = version;
            }
            if (request.Headers.TryGetValue("X-CLIENT-PLATFORM", out var platform))
            {
                info.Platform = platform;
            }

            return info;
        }
    }
}
