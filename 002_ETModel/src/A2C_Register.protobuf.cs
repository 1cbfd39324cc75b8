/*
 * Response carrying an RPC id, an error code and a message string, tagged as message number 20006
 * and encoded by A2C_RegisterSerializer.
 */
namespace ETModel
{
	[Message(20006)]
	[ProtoBuf.ProtoContract(Serializer = typeof(A2C_RegisterSerializer))]
	public class A2C_Register : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";
	}
}
