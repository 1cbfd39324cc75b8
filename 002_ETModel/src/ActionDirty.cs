namespace ETModel
{
	/// <summary>
	/// Role action dirty bits (Role.SetActionDirty) flushed by the role's dirty-action pass; 11 sends
	/// the deleted mails to the client.
	/// </summary>
	public static class ActionDirty
	{
		public const int SerProfileMailD = 11;
		// The flag the role's dirty actions read to post the zone hero power rank.
		public const int Total = 2;
	}
}
