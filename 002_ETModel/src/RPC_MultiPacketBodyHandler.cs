namespace ETModel
{
	[MessageHandler(AppType.AllServer)]
	public class RPC_MultiPacketBodyHandler : AMHandler<RPC_MultiPacketBody>
	{
		/// <summary>
		/// Adds the part to the message being joined; nothing happens when the network has no
		/// multi-packet handler.
		/// </summary>
		protected override async ETTask Run(Session session, RPC_MultiPacketBody message)
		{
			session.Network.MultiPacketHandler?.Append(session, message.Data);
			await ETTask.CompletedTask;
		}
	}
}
