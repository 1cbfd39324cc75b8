/*
 * On every server type, hands messages for dispatcher mailboxes to the scene's
 * ActorMessageDispatcherComponent along with the sending session, logging rather than propagating
 * exceptions.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[MailboxHandler(AppType.AllServer, "Dispatcher")]
	public class MailboxMessageDispatcherHandler: IMailboxHandler
	{
        public async ETTask Handle(Session session, Entity entity, object actorMessage)
		{
			try
			{
				ActorMessageDispatcherComponent messageDispatcherComponent = Game.Scene.GetComponent<ActorMessageDispatcherComponent>();
				await messageDispatcherComponent.Handle(entity, new ActorMessageInfo() { Session = session, Message = actorMessage});
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}
	}
}
