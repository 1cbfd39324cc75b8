namespace ETModel
{
	/// <summary>
	/// Client ping to the gate.
	/// </summary>
	[Message(20008)]
	[ProtoBuf.ProtoContract]
	public class C2G_Ping : IRequest, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }
	}
}
