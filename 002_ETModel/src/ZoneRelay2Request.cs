namespace ETModel
{
	/// <summary>
	/// An inner request for the listed dists (Dists: the id list in the serializer's binary form).
	/// </summary>
	[Message(30017)]
	public class ZoneRelay2Request : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public byte[] Dists { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
