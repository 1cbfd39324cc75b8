namespace ETHotfix
{
	/// <summary>
	/// Extra message ids sent to the client beside a reply. Not fixed by any file: EquipHoly takes
	/// the next number above the ids the other extra messages use (up to 92).
	/// </summary>
	public static class GameMessage
	{
		public static class MessageType
		{
			public const int EquipHoly = 93;
		}
	}
}
