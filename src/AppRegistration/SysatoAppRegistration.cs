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
        /// Static and not locked. Register before BootUp runs.
        /// </summary>
        public static void Register(SysatoAppRegister sysatoAppRegister)
        {
            _sysatoAppBoots.Add(sysatoAppRegister);
        }

        public static async Task BootUp(this IServiceProvider sp)
        {
            var config = sp.GetRequiredService<IConfiguration>();
            // Read from the "sysato:name" configuration key. Startup fails without it.
            var appName = config.GetSection("sysato").GetValue<string>("name");
            if (string.IsNullOrEmpty(appName))
            {
                throw new MoonlitFaultException("请设置应用名称: sysato.name");
            }

            using var scope = sp.CreateScope();
            var messageBus = scope.ServiceProvider.GetRequiredService<IMessageBus>();
            var uow = scope.ServiceProvider.GetRequiredService<IUnitOfWork>();

            // Subscribes under "-" plus the app name, so each app gets its own notice
            // subscription.
            messageBus.Subscribe<SysNoticeMessage, SysNoticeMessageConsumer>("-" + appName);

            // Publishing happens before the commit, so any messages tied to the unit of work go
            // out with it. A publish that throws skips the commit.
            await SendRegistrationMessage(messageBus);
            await uow.CommitAsync();
        }

        public static async Task SendRegistrationMessage(IMessageBus messageBus)
        {
            // Runs registrations in the order they were registered, one at a time.
            foreach (var x in _sysatoAppBoots)
            {
                await x.SendRegistrationMessage(messageBus);
            }
        }

        static List<SysatoAppRegister> _sysatoAppBoots = new();
    }

    /// <summary>
    /// Holds optional builders for each kind of registration message. A null builder skips that
    /// message.
    /// </summary>
    public class SysatoAppRegister
    {
        private Func<FormRegistrationMessage> __formBuilder;
        private Func<MenuRegistrationMessage> __menuBuilder;
        private Func<DomainRegistrationMessage> __domainBuilder;
        private Func<DictRegistrationMessage> __dictBuilder;
        private Func<PermissionRegistrationMessage> __permissionBuilder;

        public SysatoAppRegister(Func<FormRegistrationMessage> formBuilder, Func<MenuRegistrationMessage> menuBuilder, Func<DomainRegistrationMessage> domainBuilder, Func<DictRegistrationMessage> dictBuilder, Func<PermissionRegistrationMessage> permissionBuilder)
        {
            this.__formBuilder = formBuilder;
            this.__menuBuilder = menuBuilder;
            this.__domainBuilder = domainBuilder;
            this.__dictBuilder = dictBuilder;
            this.__permissionBuilder = permissionBuilder;
        }

        /// <summary>
        /// Dict comes before domain here, while the constructor takes domain first. Named arguments
        /// avoid mixing them up.
        /// </summary>
        public static SysatoAppRegister Create(Func<FormRegistrationMessage> formBuilder = null, Func<MenuRegistrationMessage> menuBuilder = null, Func<DictRegistrationMessage> dictBuilder = null, Func<DomainRegistrationMessage> domainBuilder = null, Func<PermissionRegistrationMessage> permissionBuilder = null)
        {
            return new SysatoAppRegister(formBuilder, menuBuilder, domainBuilder, dictBuilder, permissionBuilder);
        }

        /// <summary>
        /// Builders run only when publishing, so their data is current at each send. Order: form,
        /// menu, dict, domain, permission.
        /// </summary>
        public async Task SendRegistrationMessage(IMessageBus messageBus)
        {
            if (this.__formBuilder != null)
            {
                await messageBus.PublishAsync(this.__formBuilder());
            }

            if (this.__menuBuilder != null)
            {
                await messageBus.PublishAsync(this.__menuBuilder());
            }

            if (this.__dictBuilder != null)
            {
                await messageBus.PublishAsync(this.__dictBuilder());
            }

            if (this.__domainBuilder != null)
            {
                await messageBus.PublishAsync(this.__domainBuilder());
            }


            if (this.__permissionBuilder != null)
            {
                await messageBus.PublishAsync(this.__permissionBuilder());
            }
        }
    }
}
