namespace ETModel
{
	/// <summary>
	/// A push from the gate to the client: message id and its bytes.
	/// </summary>
	[Message(20013)]
	[ProtoBuf.ProtoContract]
	public class G2C_CommonM : IMessage
	{
		[ProtoBuf.ProtoMember(1)]
		public int MsgId { get; set; }

		[ProtoBuf.ProtoMember(2, IsRequired = false, DataFormat = ProtoBuf.DataFormat.Default, OverwriteList = true)]
		public byte[] Data { get; set; }
	}
}
