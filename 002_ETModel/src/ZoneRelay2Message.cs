namespace ETModel
{
	/// <summary>
	/// An inner message for the listed dists (Dists: the id list in the serializer's binary form).
	/// </summary>
	[Message(30016)]
	public class ZoneRelay2Message : IMessage
	{
		public byte[] Dists { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
