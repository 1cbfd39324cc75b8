using System;
using System.Collections.Generic;

namespace ETModel
{
    public static class MessageDispatcherComponentHelper
    {
        /// <summary>
        /// Takes every [MessageHandler] class whose app types include this process's.
        /// </summary>
        public static void Load(MessageDispatcherComponent self)
        {
            self.Handlers.Clear();
            foreach (Type type in Game.EventSystem.GetTypes(typeof(MessageHandlerAttribute)))
            {
                MessageHandlerAttribute attribute = (MessageHandlerAttribute)type.GetCustomAttributes(typeof(MessageHandlerAttribute), false)[0];
                if (!attribute.Type.Is(App.AppType))
                {
                    continue;
                }
                // Inner commands (AInnerCommand) carry the attribute too; InnerCommandComponent
                // takes those.
                if (!(Activator.CreateInstance(type) is IMHandler handler))
                {
                    continue;
                }
                if (!self.Handlers.TryGetValue(handler.GetMessageType(), out List<IMHandler> list))
                {
                    list = new List<IMHandler>();
                    self.Handlers.Add(handler.GetMessageType(), list);
                }
                list.Add(handler);
            }
        }

        /// <summary>
        /// Every handler of the message's type runs; a message type without one is logged and the
        /// message dropped.
        /// </summary>
        public static void Handle(MessageDispatcherComponent self, Session session, MessageInfo messageInfo)
        {
            if (!self.Handlers.TryGetValue(messageInfo.Message.GetType(), out List<IMHandler> handlers))
            {
                Log.Error($"消息没有处理: {messageInfo.Opcode} {messageInfo.Message.GetType().Name}");
                return;
            }
            foreach (IMHandler handler in handlers)
            {
                handler.Handle(session, messageInfo.Message).Coroutine();
            }
        }
    }
}
