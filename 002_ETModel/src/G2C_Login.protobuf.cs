/*
 * Response numbered 20004 with an RPC id, an error code and message text, plus a byte payload at
 * field 1 that stays null until set.
 */
namespace ETModel
{
	[Message(20004)]
	[ProtoBuf.ProtoContract(Serializer = typeof(G2C_LoginSerializer))]
	public class G2C_Login : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";
		[ProtoBuf.ProtoMember(1, IsRequired = false, DataFormat = ProtoBuf.DataFormat.Default, OverwriteList = true)]
		public byte[] Data { get; set; }
	}
}
