namespace ETModel
{
	/// <summary>
	/// A request for one play service of the area server.
	/// </summary>
	[Message(30021)]
	public class AreaServiceRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public int Service { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
