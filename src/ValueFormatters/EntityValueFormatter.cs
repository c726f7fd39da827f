/*
 * Turns an entity key into a display name. The entity and key types come from alias strings, and
 * the key is converted to the key type before the distributed cache is asked for a name. On a
 * miss, a generic finder helper for the entity type supplies the text, which is then cached. A
 * missing entity is cached as a sentinel and shown as empty, and any failure is rethrown wrapped
 * with the key and entity type.
 */
using Sysato.ValueFormatters;
using Sysato.Utility;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Moonlit.DependencyInjection;
using System;
using Moonlit;

namespace Sysato.AspNetCore.ValueFormatters
{
    [TypeAlias("EntityFormatter")]
    public class EntityValueFormatter : IValueFormatter, ITransientDependency
    {
        private readonly ILogger<EntityValueFormatter> _logger;

        /// <summary>
        /// Alias of the entity type, resolved through TypeAlias; it must be set before Format runs.
        /// </summary>
        public string? EntityType { get; set; }

        /// <summary>
        /// Alias of the key type that incoming values are converted to; it must also be set before
        /// formatting.
        /// </summary>
        public string? EntityKeyType { get; set; }

        public EntityValueFormatter(ILogger<EntityValueFormatter> logger)
        {
            _logger = logger;
        }

        public string? Format(FormattingContext context)
        {
            object? val = context.Value;

            IServiceProvider serviceProvider = context.ServiceProvider;

            // A null key returns null, not an empty string, and no cache lookup is made.
            if (val == null) return null;

            IDistributedCache cache = serviceProvider.GetRequiredService<IDistributedCache>();
            try
            {
                var keyType = TypeAlias.GetType(EntityKeyType!);
                var valType = TypeAlias.GetType(EntityType!);

                // Brings the key into the declared key type, for example a long 5 becomes an int
                // 5, so lookups match however the value arrived.
                val = Convert.ChangeType(val, keyType);

                var cacheName = cache.GetName(valType, val);
                if (cacheName == null)
                {
                    var finderType = typeof(EntityFinderHelper<>).MakeGenericType(new Type[] { valType });
                    var finder = (IEntityFinderHelper)serviceProvider.GetService(finderType)!;
                    var text = finder.Get(val, serviceProvider);

                    // When the finder gives no text, the sentinel is cached so later calls skip
                    // the finder for the same key.
                    cacheName = text?.ToString() ?? "___unknow";
                    cache.SetName(valType, val!.ToString()!, cacheName);
                    _logger.LogInformation($"set {valType.FullName}#{val} = '{cacheName}'into cache");
                }

                // The cached sentinel is shown as an empty string instead of its literal text.
                if (cacheName == "___unknow") return "";

                return cacheName;
            }
            catch (Exception e)
            {
                // A failure in alias resolution, conversion, lookup or caching surfaces as one
                // fault carrying the key and entity type.
                throw new MoonlitFaultException($"无法通过{val}获取查找对象{EntityType}", e);
            }
        }
    }
}
