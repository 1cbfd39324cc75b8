namespace ETModel
{
	/// <summary>
	/// A request for one play service of a game server.
	/// </summary>
	[Message(30025)]
	public class GameServiceRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public int Service { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
