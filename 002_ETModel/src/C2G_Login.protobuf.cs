/*
 * Request numbered 20003 carrying an RPC id at field 15 and, at fields 1 to 5, a long Key, account
 * and version strings, an int Client and a Reconnect flag; its encoding is handed to
 * C2G_LoginSerializer.
 */
namespace ETModel
{
	[Message(20003)]
	[ProtoBuf.ProtoContract(Serializer = typeof(C2G_LoginSerializer))]
	public class C2G_Login : IRequest, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(1)]
		public long Key { get; set; }

		[ProtoBuf.ProtoMember(2, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Account { get; set; } = "";
		[ProtoBuf.ProtoMember(3, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Version { get; set; } = "";
		[ProtoBuf.ProtoMember(4)]
		public int Client { get; set; }

		[ProtoBuf.ProtoMember(5)]
		public bool Reconnect { get; set; }

	}
}
