/*
 * Base for typed message handlers: Handle casts the incoming object to Message and awaits the
 * subclass's Run, while GetMessageType reports which type the handler accepts.
 */
using System;
// ReSharper disable once RedundantUsingDirective

namespace ETModel
{
    public abstract class AMHandler<Message> : IMHandler where Message: class
    {
        public async ETVoid Handle(Session session, object msg)
        {
            Message message = msg as Message;
            // A failed cast or a disposed session is logged and the message is dropped without
            // calling Run.
            if (message == null)
            {
                Log.Error($"消息类型转换错误: {msg?.GetType().Name} to {typeof (Message).Name}");
                return;
            }
            if (session.IsDisposed)
            {
                Log.Error($"session disconnect {msg}");
                return;
            }
            try
            {
                await this.Run(session, message);
            }
            catch (Exception e)
            {
                // Exceptions from Run are logged here and not rethrown to the caller.
                Log.Error(e);
            }
        }

        public Type GetMessageType()
        {
            return typeof(Message);
        }

        protected abstract ETTask Run(Session session, Message message);
    }
}
