namespace ETModel
{
	/// <summary>
	/// A handler registered through [Event]; EventSystem.Run(type) calls Handle on every handler of
	/// the id.
	/// </summary>
	public interface IEvent
	{
		void Handle();
	}
}
