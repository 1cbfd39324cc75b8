using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The [MessageHandler] classes of this process's app type, by the message type they take;
    /// MessageDispatcherComponentHelper fills it and hands a session's messages to them.
    /// </summary>
    public class MessageDispatcherComponent : SingleComponent<MessageDispatcherComponent>
    {
        public readonly Dictionary<Type, List<IMHandler>> Handlers = new Dictionary<Type, List<IMHandler>>();
    }
}
