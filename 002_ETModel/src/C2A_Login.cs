namespace ETModel
{
	/// <summary>
	/// Account login; the result comes back as DData text in the reply's Message.
	/// </summary>
	[Message(20014)]
	[ProtoBuf.ProtoContract]
	public class C2A_Login : IRequest, IMessage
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
