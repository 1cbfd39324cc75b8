/*
 * Request with an RPC id plus account and password strings, numbered 20005, one below
 * A2C_Register; both strings start empty to match their DefaultValue.
 */
namespace ETModel
{
	[Message(20005)]
	[ProtoBuf.ProtoContract(Serializer = typeof(C2A_RegisterSerializer))]
	public class C2A_Register : IRequest, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(1, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Account { get; set; } = "";
		[ProtoBuf.ProtoMember(2, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Password { get; set; } = "";
	}
}
