namespace ETModel
{
	/// <summary>
	/// Takes every message a session reads that is not the reply to one of its own calls.
	/// </summary>
	public interface IMessageDispatcher
	{
		void Dispatch(Session session, ushort opcode, object message);
	}
}
