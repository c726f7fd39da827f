/*
 * Collects registration builders in a static list and publishes their messages on the message bus
 * at startup. Modules call Register before BootUp runs. BootUp reads the app name from
 * configuration, subscribes SysNoticeMessageConsumer, sends every registered message in list
 * order, then commits the unit of work. Each SysatoAppRegister holds up to five optional builder
 * delegates and publishes one message for each builder that is not null, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sysato.AspNetCore.IntegratedMessage;
using Sysato.Module.Sys;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Moonlit;
using Moonlit.Boot;
using Moonlit.Data;
using Moonlit.Messaging;

namespace Sysato.AspNetCore.AppRegistration
{
    public static class SysatoAppRegistration
    {
        /// <summary>
        /// Registers stay in the static list for the life of the process, so adding the same
        /// instance twice makes it publish twice.
        /// </summary>
        public static void Register(SysatoAppRegister sysatoAppRegister)
        {
            _sysatoAppRegisters.Add(sysatoAppRegister);
        }

        public static async Task BootUp(this IServiceProvider sp)
        {
            var config = sp.GetRequiredService<IConfiguration>();
            // Read from the "sysato:name" configuration key. Startup fails without it.
            var appName = config.GetSection("sysato").GetValue<string>("name");
            // Only null and empty names fail here, so a name made only of whitespace passes.
            if (string.IsNullOrEmpty(appName))
            {
                throw new MoonlitFaultException("请设置应用名称: sysato.name");
            }

            // The bus and the unit of work come from this scope, so both are disposed when BootUp
            // returns.
            using var scope = sp.CreateScope();
            var messageBus = scope.ServiceProvider.GetRequiredService<IMessageBus>();
            var uow = scope.ServiceProvider.GetRequiredService<IUnitOfWork>();

            messageBus.Subscribe<SysNoticeMessage, SysNoticeMessageConsumer>("-" + appName);

            // CommitAsync runs only after every publish has succeeded; an exception from any
            // builder or publish skips the commit.
            await SendRegistrationMessage(messageBus);
            await uow.CommitAsync();
        }

        public static async Task SendRegistrationMessage(IMessageBus messageBus)
        {
            // Registers publish in the order in which Register added them.
            foreach (var x in _sysatoAppRegisters)
            {
                await x.SendRegistrationMessage(messageBus);
            }
        }

        static List<SysatoAppRegister> _sysatoAppRegisters = new();
    }

    public class SysatoAppRegister
    {
        private Func<FormRegistrationMessage> _formBuilder;
        private Func<MenuRegistrationMessage> _menuBuilder;
        private Func<DomainRegistrationMessage> _domainBuilder;
        private Func<DictRegistrationMessage> _dictBuilder;
        private Func<PermissionRegistrationMessage> _permissionBuilder;

        public SysatoAppRegister(Func<FormRegistrationMessage> formBuilder, Func<MenuRegistrationMessage> menuBuilder, Func<DomainRegistrationMessage> domainBuilder, Func<DictRegistrationMessage> dictBuilder, Func<PermissionRegistrationMessage> permissionBuilder)
        {
            this._formBuilder = formBuilder;
            this._menuBuilder = menuBuilder;
            this._domainBuilder = domainBuilder;
            this._dictBuilder = dictBuilder;
            this._permissionBuilder = permissionBuilder;
        }

        /// <summary>
        /// Create takes dictBuilder before domainBuilder, but the constructor takes domainBuilder
        /// first. Create swaps them back, and named arguments keep calls clear. Every parameter
        /// defaults to null, which turns that message off.
        /// </summary>
        public static SysatoAppRegister Create(Func<FormRegistrationMessage> formBuilder = null, Func<MenuRegistrationMessage> menuBuilder = null, Func<DictRegistrationMessage> dictBuilder = null, Func<DomainRegistrationMessage> domainBuilder = null, Func<PermissionRegistrationMessage> permissionBuilder = null)
        {
            return new SysatoAppRegister(formBuilder, menuBuilder, domainBuilder, dictBuilder, permissionBuilder);
        }

        /// <summary>
        /// Builders are invoked on each call, not at construction, so each message is built when it
        /// is sent. The order is form, menu, dict, domain, then permission, and each publish is
        /// awaited before the next one starts.
        /// </summary>
        public async Task SendRegistrationMessage(IMessageBus messageBus)
        {
            if (this._formBuilder != null)
            {
                await messageBus.PublishAsync(this._formBuilder());
            }

            if (this._menuBuilder != null)
            {
                await messageBus.PublishAsync(this._menuBuilder());
            }

            if (this._dictBuilder != null)
            {
                await messageBus.PublishAsync(this._dictBuilder());
            }

            if (this._domainBuilder != null)
            {
                await messageBus.PublishAsync(this._domainBuilder());
            }


            if (this._permissionBuilder != null)
            {
                await messageBus.PublishAsync(this._permissionBuilder());
            }
        }
    }
}
