namespace ETModel
{
	/// <summary>
	/// The client logs out; the gate closes its player session.
	/// </summary>
	[Message(20010)]
	[ProtoBuf.ProtoContract]
	public class C2G_Logout : IMessage
	{
	}
}
