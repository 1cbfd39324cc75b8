namespace ETModel
{
	/// <summary>
	/// A message sent with Session.Call. The session sets RpcId, and the reply carries it back.
	/// </summary>
	public interface IRequest: IMessage
	{
		int RpcId { get; set; }
	}
}
