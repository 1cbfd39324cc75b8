/*
 * Game-server mailbox handler for gate sessions. It treats the entity as the client session and
 * forwards the actor message to it with ActorId set to zero, logging any error.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[MailboxHandler(AppType.GameServer, "GateSession")]
	public class MailboxGateSessionHandler: IMailboxHandler
	{
        public async ETTask Handle(Session session, Entity entity, object actorMessage)
		{
			try
			{
				IActorMessage message = actorMessage as IActorMessage;
				Session clientSession = entity as Session;

				SendClient(clientSession, message);

                await ETTask.CompletedTask;
            }
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public void SendClient(Session clientSession, IActorMessage iActorMessage)
		{
			iActorMessage.ActorId = 0;
			clientSession.Send(iActorMessage);
		}
	}
}
