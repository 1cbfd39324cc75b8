namespace ETModel
{
	/// <summary>
	/// A role command from the client: its MsgId and protobuf DData, with Cookie and Retry to spot
	/// a resent command. ActorId names the player; the message is no actor request, the gate runs
	/// it itself.
	/// </summary>
	[Message(20011)]
	[ProtoBuf.ProtoContract]
	public class C2G_Common : IRequest, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(1)]
		public long ActorId { get; set; }

		[ProtoBuf.ProtoMember(2)]
		public int MsgId { get; set; }

		[ProtoBuf.ProtoMember(3, IsRequired = false, DataFormat = ProtoBuf.DataFormat.Default, OverwriteList = true)]
		public byte[] Data { get; set; }

		[ProtoBuf.ProtoMember(4)]
		public int Cookie { get; set; }

		[ProtoBuf.ProtoMember(5)]
		public bool Retry { get; set; }
	}
}
