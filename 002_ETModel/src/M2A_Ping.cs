namespace ETModel
{
	/// <summary>
	/// The manager asks a server for its state.
	/// </summary>
	[Message(30008)]
	public class M2A_Ping : IRequest, IMessage
	{
		public int RpcId { get; set; }
	}
}
