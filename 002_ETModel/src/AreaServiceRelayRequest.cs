namespace ETModel
{
	/// <summary>
	/// A play-service request the area server passes on to one dist of the service, or with DistId
	/// 0 to all but Skip.
	/// </summary>
	[Message(30023)]
	public class AreaServiceRelayRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public int DistId { get; set; }

		public int Skip { get; set; }

		public int Service { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
