/*
 * Checks the registration messages the library sends over the message bus. The host tests use the
 * example host's bus log, which holds one "Published {type}: {json}" entry per message, both after
 * start and after a re-registration notice. The other tests use a recording bus to check the send
 * order of SysatoAppRegister, and a bare service provider to check that boot fails when the app
 * name setting is missing.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Moonlit;
using Moonlit.Messaging;
using Sysato.AspNetCore.AppRegistration;
using Sysato.AspNetCore.IntegratedMessage;
using Xunit;

namespace Sysato.AspNetCore.Tests;

/// <summary>
/// Shares the example host, so the start-up messages already sit in BusLog, and later steps count
/// entries first to see only their own.
/// </summary>
[Collection("example")]
public class AppRegistrationTests(ExampleFactory factory)
{
    /// <summary>
    /// For "Published A.B.FormRegistrationMessage: {...}" the text between the prefix and the first
    /// colon is "A.B.FormRegistrationMessage". Its last dot-separated part,
    /// FormRegistrationMessage, is the result.
    /// </summary>
    static string TypeOf(string entry) => entry.Substring("Published ".Length, entry.IndexOf(':') - "Published ".Length).Split('.').Last();

    [Fact]
    public void Start_publishes_the_form_and_permission_registrations()
    {
        // Reading Server makes sure the host is started, and start-up publishes the registrations.
        _ = factory.Server;
        var log = factory.BusLog.ToList();

        // The start-up registrations are the first two log entries, whatever other tests in the
        // collection have published since.
        Assert.Equal(new[] { "FormRegistrationMessage", "PermissionRegistrationMessage" }, log.Take(2).Select(TypeOf));
        Assert.Contains("\"Name\":\"exampleForm\"", log[0]);
        Assert.Contains("\"Key\":\"name\"", log[0]);
        Assert.Contains("{\"name\":\"example:list\",\"text\":\"List\"}", log[1]);
        Assert.Contains("{\"name\":\"example:report\",\"text\":\"导出报表\"}", log[1]);
        // The identity action adds no permission entry to the registration.
        Assert.DoesNotContain("example:identity", log[1]);
    }

    [Fact]
    public async Task A_ReRegistration_notice_sends_the_registrations_again()
    {
        var bus = factory.Services.GetRequiredService<IMessageBus>();

        var before = factory.BusLog.Count;
        // The notice is logged first, and the form and permission registrations are expected in
        // the log before PublishAsync returns.
        await bus.PublishAsync(new SysNoticeMessage { NoticeType = SysatoNoticeType.ReRegistration });
        Assert.Equal(new[] { "SysNoticeMessage", "FormRegistrationMessage", "PermissionRegistrationMessage" }, factory.BusLog.Skip(before).Select(TypeOf));

        before = factory.BusLog.Count;
        // A notice of type 0 is logged but sends no registrations.
        await bus.PublishAsync(new SysNoticeMessage { NoticeType = 0 });
        Assert.Equal(new[] { "SysNoticeMessage" }, factory.BusLog.Skip(before).Select(TypeOf));
    }
}

public class SysatoAppRegistrationTests
{
    /// <summary>
    /// Keeps every published message in order, and Subscribe records nothing.
    /// </summary>
    class RecordingBus : IMessageBus
    {
        public List<object> Published { get; } = new();

        public void Subscribe<TMessage, TConsumer>(string name) where TConsumer : IMessageConsumer<TMessage>
        {
        }

        public Task PublishAsync<TMessage>(TMessage message)
        {
            Published.Add(message);
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task Sends_form_menu_dict_domain_permission_in_that_order()
    {
        var bus = new RecordingBus();

        // One factory per message type, and the messages are expected to go out in argument order.
        await SysatoAppRegister.Create(() => new FormRegistrationMessage(), () => new MenuRegistrationMessage(),
                () => new DictRegistrationMessage(), () => new DomainRegistrationMessage(), () => new PermissionRegistrationMessage())
            .SendRegistrationMessage(bus);

        Assert.Equal(new[] { typeof(FormRegistrationMessage), typeof(MenuRegistrationMessage), typeof(DictRegistrationMessage), typeof(DomainRegistrationMessage), typeof(PermissionRegistrationMessage) },
            bus.Published.Select(x => x.GetType()));
    }

    [Fact]
    public async Task BootUp_without_an_app_name_fails()
    {
        // The boot type is looked up by name on the library assembly and becomes the only type in
        // the context.
        var boot = typeof(SysatoAppRegistration).Assembly.GetType("Sysato.AspNetCore.AppRegistration.AppRegistrationBoot");
        // An empty configuration leaves the app name setting unset.
        var services = new ServiceCollection().AddSingleton<IConfiguration>(new ConfigurationBuilder().Build())
            .AddSingleton(new MoonlitTypesContext(new List<Type> { boot })).BuildServiceProvider();

        var error = await Assert.ThrowsAsync<MoonlitFaultException>(() => services.BootUp());
        // The error message names the missing sysato.name key.
        Assert.Contains("sysato.name", error.Message);

        // At start, through UseMoonlit, the failure stops the start.
        Assert.Throws<MoonlitFaultException>(() => new ApplicationBuilder(services).UseMoonlit());
    }
}
