/*
 * Carries a login result back to the client, matched to its request by RpcId.
 */
namespace ETModel
{
	/// <summary>
	/// Reply to C2A_Login.
	/// </summary>
	[Message(20015)]
	[ProtoBuf.ProtoContract]
	public class A2C_Login : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		/// <summary>
		/// An empty message equals the default and is not written.
		/// </summary>
		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";
	}
}
