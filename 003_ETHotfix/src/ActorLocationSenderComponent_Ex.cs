using ETModel;

namespace ETHotfix
{
	public static class ActorLocationSenderComponent_Ex
	{
		/// <summary>
		/// The sender of the actor, made on first use and kept for the later messages to it.
		/// </summary>
		public static async ETTask<ActorLocationSender> Get(ActorLocationSenderComponent self, long actorId)
		{
			if (!self.Senders.TryGetValue(actorId, out ActorLocationSender sender))
			{
				sender = new ActorLocationSender { ActorId = actorId };
				self.Senders.Add(actorId, sender);
			}
			await ETTask.CompletedTask;
			return sender;
		}
	}
}
