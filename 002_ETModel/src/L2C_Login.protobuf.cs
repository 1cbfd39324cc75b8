/*
 * Response numbered 20002 carrying an RPC id, an error code, message text, an Address string at
 * field 1 and a byte payload at field 2, encoded by L2C_LoginSerializer.
 */
namespace ETModel
{
	[Message(20002)]
	[ProtoBuf.ProtoContract(Serializer = typeof(L2C_LoginSerializer))]
	public class L2C_Login : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";
		[ProtoBuf.ProtoMember(1, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Address { get; set; } = "";
		[ProtoBuf.ProtoMember(2, IsRequired = false, DataFormat = ProtoBuf.DataFormat.Default, OverwriteList = true)]
		public byte[] Data { get; set; }
	}
}
