/*
 * Reply to a whole-collection count: the number of documents, with an error code and message text.
 */
namespace ETModel
{
	/// <summary>
	/// The count.
	/// </summary>
	[Message(30108)]
	public class DBTotalResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public long Result { get; set; }
	}
}
