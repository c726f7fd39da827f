// Stand-in for the Moonlit framework, which no registry serves: the boot, module, data and
// messaging contracts that Sysato.AspNetCore implements or calls.
using Microsoft.AspNetCore.Builder;

namespace Moonlit.Boot
{
    /// <summary>
    /// Runs once the application is built, with its request pipeline.
    /// </summary>
    public interface IApplicationBoot
    {
        void Use(IApplicationBuilder app);
    }

    /// <summary>
    /// Runs while the services are set up.
    /// </summary>
    public interface IApplicationSetup
    {
        void Setup(IBootSetupContext context);
    }

    public interface IBootSetupContext
    {
        /// <summary>
        /// Calls the action for every type of the application's assemblies.
        /// </summary>
        void EachType(Action<Type> action);
    }
}

namespace Moonlit.App
{
    public interface IModuleInstaller
    {
        void Install(IConfigureServicesContext context);
    }

    public interface IConfigureServicesContext
    {
        /// <summary>
        /// Calls the action for every type of the application's assemblies.
        /// </summary>
        void EachType(Action<Type> action);
    }

    public interface IMoonlitApplicationBuilder;
}

namespace Moonlit.Data
{
    public interface IUnitOfWork
    {
        Task CommitAsync();
    }
}

namespace Moonlit.Messaging
{
    public interface IMessageBus
    {
        /// <summary>
        /// Subscribes the consumer to the message under a subscription name.
        /// </summary>
        void Subscribe<TMessage, TConsumer>(string name) where TConsumer : IMessageConsumer<TMessage>;

        Task PublishAsync<TMessage>(TMessage message);
    }

    public interface IMessageConsumer<in TMessage>
    {
        Task ConsumeAsync(TMessage message);
    }
}
