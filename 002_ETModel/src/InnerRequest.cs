namespace ETModel
{
	/// <summary>
	/// An inner command: its id and DData bytes.
	/// </summary>
	[Message(30005)]
	public class InnerRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
