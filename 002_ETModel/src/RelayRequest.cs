namespace ETModel
{
	/// <summary>
	/// Asks the zone server to pass an inner request on to one dist and return its reply.
	/// </summary>
	[Message(30011)]
	public class RelayRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public int DistId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
