/*
 * Request message that sends an account's identity card number and name. Protobuf serializes it by
 * the tag numbers on its members.
 */
namespace ETModel
{
	/// <summary>
	/// Real-name check of an account; the result comes back as DData text in the reply's Message.
	/// </summary>
	[Message(20016)]
	[ProtoBuf.ProtoContract]
	public class C2A_AuthRealName : IRequest, IMessage
	{
		/// <summary>
		/// Pairs the reply with this request; the other requests shown also use tag 15 for it.
		/// </summary>
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		/// <summary>
		/// The string fields start as "", so a field absent from the wire reads back as "" rather
		/// than null.
		/// </summary>
		[ProtoBuf.ProtoMember(1, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Account { get; set; } = "";

		[ProtoBuf.ProtoMember(2, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string UserId { get; set; } = "";

		[ProtoBuf.ProtoMember(3, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Token { get; set; } = "";

		[ProtoBuf.ProtoMember(4, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string IDCard { get; set; } = "";

		[ProtoBuf.ProtoMember(5, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Name { get; set; } = "";
	}
}
