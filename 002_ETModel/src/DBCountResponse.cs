/*
 * Reply to a document count: the number of matches, with an error code and message text.
 */
namespace ETModel
{
	/// <summary>
	/// The count.
	/// </summary>
	[Message(30106)]
	public class DBCountResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public long Result { get; set; }
	}
}
