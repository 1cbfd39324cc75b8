/*
 * Carries the result of a real-name check back to the client, matched to its request by RpcId.
 */
namespace ETModel
{
	/// <summary>
	/// Reply to C2A_AuthRealName.
	/// </summary>
	[Message(20017)]
	[ProtoBuf.ProtoContract]
	public class A2C_AuthRealName : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		/// <summary>
		/// An empty message equals the default, so it is left off the wire.
		/// </summary>
		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";
	}
}
