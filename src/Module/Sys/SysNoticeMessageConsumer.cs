using Moonlit.Messaging;
using Sysato.AspNetCore;
using Sysato.AspNetCore.AppRegistration;
using Sysato.AspNetCore.IntegratedMessage;

namespace Sysato.Module.Sys
{
    /// <summary>
    /// On a ReRegistration notice, sends the app's registration messages again; other notices do
    /// nothing.
    /// </summary>
    public class SysNoticeMessageConsumer : IMessageConsumer<SysNoticeMessage>
    {
        private readonly IMessageBus _messageBus;

        public SysNoticeMessageConsumer(IMessageBus messageBus)
        {
            _messageBus = messageBus;
        }

        public async Task ConsumeAsync(SysNoticeMessage message)
        {
            if (message.NoticeType == SysatoNoticeType.ReRegistration)
            {
                await SysatoAppRegistration.SendRegistrationMessage(_messageBus);
            }
        }
    }
}
