namespace ETModel
{
	/// <summary>
	/// The reply to an IRequest, matched to it by RpcId. Error 0 means success; Message carries
	/// the text of an error.
	/// </summary>
	public interface IResponse: IMessage
	{
		int Error { get; set; }

		string Message { get; set; }

		int RpcId { get; set; }
	}
}
