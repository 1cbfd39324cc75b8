namespace ETModel
{
	/// <summary>
	/// Role action dirty bits (Role.SetActionDirty) flushed by the role's dirty-action pass; 11 sends
	/// the deleted mails to the client.
	/// </summary>
	public static class ActionDirty
	{
		public const int SerProfileMailD = 11;
	}
}
