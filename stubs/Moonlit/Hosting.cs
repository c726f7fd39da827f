// Stand-in for the Moonlit framework, which no registry serves: the host's part. AddMoonlit runs
// the setups and module installers of the application's assemblies and registers their marked
// services, an in-memory message bus, a unit of work and EnumHelper; UseMoonlit runs their boots.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Moonlit.App;
using Moonlit.Boot;
using Moonlit.Data;
using Moonlit.DependencyInjection;
using Moonlit.Messaging;

namespace Moonlit
{
    public static class MoonlitHostExtensions
    {
        public static IServiceCollection AddMoonlit(this IServiceCollection services, params Assembly[] assemblies)
        {
            var context = new MoonlitTypesContext(assemblies.SelectMany(x => x.GetTypes()).ToList());
            foreach (var type in context.ConcreteTypes)
            {
                if (typeof(IApplicationSetup).IsAssignableFrom(type))
                {
                    ((IApplicationSetup)Activator.CreateInstance(type, true)!).Setup(context);
                }

                if (typeof(IModuleInstaller).IsAssignableFrom(type))
                {
                    ((IModuleInstaller)Activator.CreateInstance(type, true)!).Install(context);
                }

                ServiceLifetime? lifetime = typeof(ISingletonDependency).IsAssignableFrom(type) ? ServiceLifetime.Singleton
                    : typeof(IScopedDependency).IsAssignableFrom(type) ? ServiceLifetime.Scoped
                    : typeof(ITransientDependency).IsAssignableFrom(type) ? ServiceLifetime.Transient
                    : null;
                if (lifetime != null)
                {
                    foreach (var serviceType in type.GetInterfaces().Where(x =>
                                 x.Namespace != typeof(ITransientDependency).Namespace && x != typeof(IDisposable)))
                    {
                        services.Add(new ServiceDescriptor(serviceType, type, lifetime.Value));
                    }
                }
            }

            services.AddSingleton(context);
            services.AddSingleton<IMessageBus, InMemoryMessageBus>();
            services.AddScoped<IUnitOfWork, InMemoryUnitOfWork>();
            services.AddSingleton<EnumHelper>();
            return services;
        }

        /// <summary>
        /// Calls Use on every IApplicationBoot of the assemblies given to AddMoonlit, internal ones too.
        /// </summary>
        public static IApplicationBuilder UseMoonlit(this IApplicationBuilder app)
        {
            var context = app.ApplicationServices.GetRequiredService<MoonlitTypesContext>();
            foreach (var type in context.ConcreteTypes.Where(x => typeof(IApplicationBoot).IsAssignableFrom(x)))
            {
                ((IApplicationBoot)ActivatorUtilities.CreateInstance(app.ApplicationServices, type)).Use(app);
            }

            return app;
        }
    }

    public class MoonlitTypesContext(List<Type> types) : IBootSetupContext, IConfigureServicesContext
    {
        public IEnumerable<Type> ConcreteTypes => types.Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition);

        public void EachType(Action<Type> action) => types.ForEach(action);
    }

    /// <summary>
    /// Logs each published message's type and JSON, then runs each consumer subscribed to its type
    /// in a new scope.
    /// </summary>
    public class InMemoryMessageBus(IServiceScopeFactory scopeFactory, ILogger<InMemoryMessageBus> logger) : IMessageBus
    {
        private static readonly JsonSerializerOptions JsonOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly ConcurrentDictionary<(Type Message, Type Consumer, string Name), bool> _subscriptions = new();

        public void Subscribe<TMessage, TConsumer>(string name) where TConsumer : IMessageConsumer<TMessage>
        {
            _subscriptions.TryAdd((typeof(TMessage), typeof(TConsumer), name), true);
        }

        public async Task PublishAsync<TMessage>(TMessage message)
        {
            logger.LogInformation("Published {MessageType}: {Message}", typeof(TMessage).FullName, JsonSerializer.Serialize(message, JsonOptions));
            foreach (var consumerType in _subscriptions.Keys.Where(x => x.Message == typeof(TMessage)).Select(x => x.Consumer).ToList())
            {
                using var scope = scopeFactory.CreateScope();
                var consumer = (IMessageConsumer<TMessage>)ActivatorUtilities.CreateInstance(scope.ServiceProvider, consumerType);
                await consumer.ConsumeAsync(message);
            }
        }
    }

    /// <summary>
    /// There is no database here: a commit completes at once.
    /// </summary>
    public class InMemoryUnitOfWork : IUnitOfWork
    {
        public Task CommitAsync() => Task.CompletedTask;
    }
}
