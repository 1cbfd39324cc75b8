namespace ETModel
{
	/// <summary>
	/// The number of documents deleted.
	/// </summary>
	[Message(30116)]
	public class DBDeleteResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public long Result { get; set; }
	}
}
