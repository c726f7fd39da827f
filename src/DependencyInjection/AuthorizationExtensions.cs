/*
 * Registers the default infrastructure on the builder's service collection and returns the same
 * builder. It adds CAP with Entity Framework, the EF unit of work, a messaging instance named
 * default, a Redis client, a Redis distributed cache, and service discovery. Connection strings
 * are read from configuration under the names rabbitmq and redis. GetConnectionString returns null
 * for a name that is not configured, and that null is passed on as is.
 */
using Sysato.Boot.Cap.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Moonlit.Boot;
using Moonlit.EntityFrameworkCore.DependencyInjection;
using Moonlit.Messaging;
using Moonlit.RedisClient;

namespace Sysato.AspNetCore.DependencyInjection
{
    public static class AuthorizationExtensions
    {

        /// <summary>
        /// Returns the builder it was given, so further registrations can be chained after this
        /// call.
        /// </summary>
        public static ISysatoBuilder AddDefaultServices(this ISysatoBuilder sysatoBuilder, IBootSetupContext context)
        {
            var services = sysatoBuilder.Services;
            {
                services.AddCapEntityFramework();
            }


            {
                services.AddEfUnitOfWork();
            }

            {
                services.AddRabbit(builder =>
                {
                    // The instance name default comes first, and the rabbitmq connection string is
                    // the second argument.
                    builder.AddInstance("default", context.Configuration.GetConnectionString("rabbitmq"));
                });
            }

            {
                services.AddRedisClient(builder =>
                {
                    // The client and the distributed cache below read the same redis connection
                    // string, so both point at the same server.
                    builder.ConnectionString = context.Configuration.GetConnectionString("redis");
                });
                services.AddRedisDistributedCache(builder =>
                {
                    builder.ConnectionString = context.Configuration.GetConnectionString("redis");
                });
            }

            
            {
                // The first call registers the resolver; ConfigureHttpClientDefaults then applies
                // discovery to every HttpClient built through the HTTP client factory.
                services.AddServiceDiscovery();
                services.ConfigureHttpClientDefaults(http =>
                {
                    // Turn on service discovery by default
                    http.AddServiceDiscovery();
                });
            }
            return sysatoBuilder;
        }
    }
}
