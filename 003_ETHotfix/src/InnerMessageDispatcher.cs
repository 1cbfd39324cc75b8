/*
 * Sets up the server-to-server network component and routes incoming messages. The Awake systems
 * and NetInnerComponentHelper give the component the current AppType, a Mongo packer and an
 * InnerMessageDispatcher, then open TCP, either with no endpoint or listening on the given one.
 * Load swaps in new packer and dispatcher objects, and Update forwards each frame.
 * InnerMessageDispatcher sends actor traffic to a local entity and everything else to the
 * registered message handlers. OuterMessageDispatcher, used for client sessions, forwards
 * actor-location traffic to the session's player and passes plain messages to the same handler
 * table.
 */
using System;
using System.Net;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class NetInnerComponentAwakeSystem : AwakeSystem<NetInnerComponent>
	{
		public override void Awake(NetInnerComponent self)
		{
			self.Awake();
		}
	}

	[ObjectSystem]
	public class NetInnerComponentAwakeSystem2 : AwakeSystem<NetInnerComponent, IPEndPoint>
	{
		public override void Awake(NetInnerComponent self, IPEndPoint iPEndPoint)
		{
			self.Awake(iPEndPoint);
		}
	}

	[ObjectSystem]
	public class NetInnerComponentLoadSystem : LoadSystem<NetInnerComponent>
	{
		public override void Load(NetInnerComponent self)
		{
            // Unlike Awake, Load leaves AppType and the open connection as they are and only
            // replaces the packer and dispatcher.
            self.MessagePacker = new MongoPacker();
            self.MessageDispatcher = new InnerMessageDispatcher();
        }
    }

    [ObjectSystem]
	public class NetInnerComponentUpdateSystem : UpdateSystem<NetInnerComponent>
	{
		public override void Update(NetInnerComponent self)
		{
			self.Update();
		}
	}
	
	public static class NetInnerComponentHelper
	{
		public static void Awake(this NetInnerComponent self)
		{
			// AppType, packer and dispatcher are assigned before the call that opens the network,
			// so the component already has them when that call runs.
			self.AppType = App.AppType;
			self.MessagePacker = new MongoPacker();
			self.MessageDispatcher = new InnerMessageDispatcher();
			self.Awake(NetworkProtocol.TCP, 4);
		}
		
		public static void Awake(this NetInnerComponent self, IPEndPoint iPEndPoint)
		{
			self.AppType = App.AppType;
			self.MessagePacker = new MongoPacker();
			self.MessageDispatcher = new InnerMessageDispatcher();
			self.Awake(NetworkProtocol.TCP, iPEndPoint, 4);
		}
		
		public static void Update(this NetInnerComponent self)
		{
			self.Update();
		}
	}
	
	/// <summary>
	/// Dispatches what other servers send over the inner network: an actor request or message goes
	/// to the entity its ActorId names, through the [ActorMessageHandler] of its type (the handler
	/// replies over the session); everything else to the [MessageHandler] classes.
	/// </summary>
	public class InnerMessageDispatcher: IMessageDispatcher
	{
		public void Dispatch(Session session, ushort opcode, object message)
		{
			switch (message)
			{
				// Both actor cases run DispatchActor as a coroutine, so Dispatch returns without
				// waiting for the handler to finish.
				case IActorRequest actorRequest:
					this.DispatchActor(session, actorRequest.ActorId, message).Coroutine();
					return;
				case IActorMessage actorMessage:
					this.DispatchActor(session, actorMessage.ActorId, message).Coroutine();
					return;
				default:
					MessageDispatcherComponent messageDispatcherComponent = Game.Scene.GetComponent<MessageDispatcherComponent>();
					MessageDispatcherComponentHelper.Handle(messageDispatcherComponent, session, new MessageInfo(opcode, message));
					return;
			}
		}

		/// <summary>
		/// An actor that is not in this process is logged and the message dropped.
		/// </summary>
		private async ETVoid DispatchActor(Session session, long actorId, object message)
		{
			// The ActorId is looked up as an instance id in the event system, and the "as" cast
			// gives null for anything that is not an Entity. Both cases lead to the warning below.
			Entity entity = Game.EventSystem.Get(actorId) as Entity;
			if (entity == null)
			{
				Log.Warning($"Actor({actorId}) of {message.GetType().Name} is not in this process");
				return;
			}
			ActorMessageDispatcherComponent actorMessageDispatcherComponent = Game.Scene.GetComponent<ActorMessageDispatcherComponent>();
			await actorMessageDispatcherComponent.Handle(entity, new ActorMessageInfo { Session = session, Message = message });
		}
	}

	/// <summary>
	/// 消息分发组件
	/// </summary>
	public class OuterMessageDispatcher: IMessageDispatcher
	{
		public void Dispatch(Session session, ushort opcode, object message)
		{
			// Dispatch returns at once, and all the awaiting happens in DispatchAsync.
			this.DispatchAsync(session, opcode, message).Coroutine();
		}

        public async ETVoid DispatchAsync(Session session, ushort opcode, object message)
        {
            switch (message)
            {
                // The location cases come before the plain actor cases below. A message that
                // matches both kinds is forwarded to its target instead of being dropped.
                case IActorLocationRequest actorLocationRequest:
                    {
                        // The session must already have a PlayerProxy with a Player attached,
                        // because the player's ActorId is the target that every location message
                        // from this client is sent to.
                        long playerID = session.GetComponent<PlayerProxy>().Player.ActorId;
                        ActorLocationSender actorLocationSender = await ActorLocationSenderComponent_Ex.Get(Game.Scene.GetComponent<ActorLocationSenderComponent>(), playerID);

                        // The client's RpcId and the session instance id are read before the
                        // awaited call, so the reply can be matched and checked after the session
                        // may have changed.
                        int rpcId = actorLocationRequest.RpcId;
                        long sessionInstanceId = session.InstanceId; 
                        IResponse response = await ActorLocationSenderSystem.Call(actorLocationSender, actorLocationRequest);
                        // The response is given the client's own rpc id, so the client can match
                        // it to the request it sent.
                        response.RpcId = rpcId;

                        // 过程中断线的话，session InstanceId会变，Actor 消息过来时还会走这里
                        if (session.InstanceId != sessionInstanceId)
                        {
                            return;
                        }
                        session.Reply(response);
                        return;
                    }
                case IActorLocationMessage actorLocationMessage:
                    {
                        long playerID = session.GetComponent<PlayerProxy>().Player.ActorId;
                        var actorLocationSender = await ActorLocationSenderComponent_Ex.Get(Game.Scene.GetComponent<ActorLocationSenderComponent>(), playerID);
                        // Send is not awaited, so a plain location message expects no reply and
                        // the dispatcher does not wait for delivery.
                        ActorLocationSenderSystem.Send(actorLocationSender, actorLocationMessage).Coroutine();
                        return;
                    }
                // Plain actor requests and messages from a client are ignored here, so clients can
                // reach actors only through the location cases above.
                case IActorRequest _:
                case IActorMessage _:
                    return;
                default:
                    {
                        MessageDispatcherComponent messageDispatcherComponent = Game.Scene.GetComponent<MessageDispatcherComponent>();
                        MessageDispatcherComponentHelper.Handle(messageDispatcherComponent, session, new MessageInfo(opcode, message));
                        return;
                    }
            }
        }
	}
}
