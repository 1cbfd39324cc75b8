namespace ETModel
{
	/// <summary>
	/// A chat channel's handler: checks, sends, relays and syncs the chats of one channel.
	/// </summary>
	public abstract class IChat
	{
		public abstract int Channel { get; }

		public abstract ETTask<string> Check(Role role, Chat chat);

		public abstract void Send(Role role, Chat chat);

		public abstract void Send(Chat chat, string target);

		public abstract void Sync(Role role);

		public abstract void Receive(Chat chat);
	}
}
