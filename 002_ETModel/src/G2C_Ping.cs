namespace ETModel
{
	/// <summary>
	/// Reply to C2G_Ping with the gate's time in milliseconds.
	/// </summary>
	[Message(20009)]
	[ProtoBuf.ProtoContract]
	public class G2C_Ping : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";

		[ProtoBuf.ProtoMember(1)]
		public long Time { get; set; }
	}
}
