namespace ETModel
{
	/// <summary>
	/// Reply to M2A_Ping with the server's state.
	/// </summary>
	[Message(30009)]
	public class A2M_Ping : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public int State { get; set; }
	}
}
