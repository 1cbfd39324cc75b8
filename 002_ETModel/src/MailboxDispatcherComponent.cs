using System;
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class MailboxDispatcherComponentAwakeSystem : AwakeSystem<MailboxDispatcherComponent>
    {
        public override void Awake(MailboxDispatcherComponent self)
        {
            self.Load();
        }
    }

    [ObjectSystem]
    public class MailboxDispatcherComponentLoadSystem : LoadSystem<MailboxDispatcherComponent>
    {
        public override void Load(MailboxDispatcherComponent self)
        {
            self.Load();
        }
    }

    /// <summary>
    /// Hands an actor message to the [MailboxHandler] of the receiving entity's mailbox type.
    /// </summary>
    public class MailboxDispatcherComponent : SingleComponent<MailboxDispatcherComponent>
    {
        public Dictionary<string, IMailboxHandler> MailboxHandlers = new Dictionary<string, IMailboxHandler>();

        /// <summary>
        /// Takes every [MailboxHandler] class whose app types include this process's; a later
        /// class for the same mailbox type replaces the earlier one.
        /// </summary>
        public void Load()
        {
            MailboxHandlers.Clear();
            foreach (Type type in Game.EventSystem.GetTypes(typeof(MailboxHandlerAttribute)))
            {
                MailboxHandlerAttribute attribute = (MailboxHandlerAttribute)type.GetCustomAttributes(typeof(MailboxHandlerAttribute), false)[0];
                if (!attribute.Type.Is(App.AppType))
                {
                    continue;
                }
                MailboxHandlers[attribute.MailboxType] = (IMailboxHandler)Activator.CreateInstance(type);
            }
        }

        /// <summary>
        /// A mailbox type without a handler is logged and the message dropped.
        /// </summary>
        public async ETTask Handle(Session session, Entity entity, string mailboxType, object actorMessage)
        {
            if (!MailboxHandlers.TryGetValue(mailboxType, out IMailboxHandler handler))
            {
                Log.Error($"没有找到邮箱处理: {mailboxType}");
                return;
            }
            await handler.Handle(session, entity, actorMessage);
        }
    }
}
