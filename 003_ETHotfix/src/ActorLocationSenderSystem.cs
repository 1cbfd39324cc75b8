using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// No location server is started, so an actor is looked for in this process: the message goes
	/// over the inner network to the process's own address, where InnerMessageDispatcher hands it
	/// to the actor. The messages to one actor keep their order.
	/// </summary>
	public static class ActorLocationSenderSystem
	{
		public static async ETTask<IResponse> Call(ActorLocationSender self, IActorLocationRequest request)
		{
			using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.ActorLocationSender, self.ActorId))
			{
				request.ActorId = self.ActorId;
				return await App.GetSession(App.Config.InnerIPPort).Call(request);
			}
		}

		public static async ETTask Send(ActorLocationSender self, IActorLocationMessage message)
		{
			using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.ActorLocationSender, self.ActorId))
			{
				message.ActorId = self.ActorId;
				App.GetSession(App.Config.InnerIPPort).Send(message);
			}
		}
	}
}
