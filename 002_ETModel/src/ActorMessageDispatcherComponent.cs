using System;
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class ActorMessageDispatcherComponentAwakeSystem : AwakeSystem<ActorMessageDispatcherComponent>
    {
        public override void Awake(ActorMessageDispatcherComponent self)
        {
            self.Load();
        }
    }

    [ObjectSystem]
    public class ActorMessageDispatcherComponentLoadSystem : LoadSystem<ActorMessageDispatcherComponent>
    {
        public override void Load(ActorMessageDispatcherComponent self)
        {
            self.Load();
        }
    }

    /// <summary>
    /// Hands an actor message that reached an entity to the [ActorMessageHandler] of its message
    /// type.
    /// </summary>
    public class ActorMessageDispatcherComponent : SingleComponent<ActorMessageDispatcherComponent>
    {
        public Dictionary<Type, IMActorHandler> ActorMessageHandlers = new Dictionary<Type, IMActorHandler>();

        /// <summary>
        /// Takes every [ActorMessageHandler] class whose app types include this process's; a later
        /// handler of the same message type replaces the earlier one.
        /// </summary>
        public void Load()
        {
            ActorMessageHandlers.Clear();
            foreach (Type type in Game.EventSystem.GetTypes(typeof(ActorMessageHandlerAttribute)))
            {
                ActorMessageHandlerAttribute attribute = (ActorMessageHandlerAttribute)type.GetCustomAttributes(typeof(ActorMessageHandlerAttribute), false)[0];
                if (!attribute.Type.Is(App.AppType))
                {
                    continue;
                }
                IMActorHandler handler = (IMActorHandler)Activator.CreateInstance(type);
                ActorMessageHandlers[handler.GetMessageType()] = handler;
            }
        }

        /// <summary>
        /// A message type without a handler is logged and the message dropped.
        /// </summary>
        public async ETTask Handle(Entity entity, ActorMessageInfo actorMessageInfo)
        {
            object message = actorMessageInfo.Message;
            if (!ActorMessageHandlers.TryGetValue(message.GetType(), out IMActorHandler handler))
            {
                Log.Error($"没有找到Actor消息处理: {message.GetType().Name}");
                return;
            }
            await handler.Handle(actorMessageInfo.Session, entity, message);
        }
    }
}
