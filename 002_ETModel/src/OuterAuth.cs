namespace ETModel
{
	/// <summary>
	/// First message of a client session: the checksum made from Id and Time, checked by the
	/// network's Auth.
	/// </summary>
	[Message(20007)]
	[ProtoBuf.ProtoContract]
	public class OuterAuth : IMessage
	{
		[ProtoBuf.ProtoMember(1)]
		public int Id { get; set; }

		[ProtoBuf.ProtoMember(2)]
		public long Time { get; set; }

		[ProtoBuf.ProtoMember(3, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Checksum { get; set; } = "";
	}
}
