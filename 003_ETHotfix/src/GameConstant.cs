namespace ETHotfix
{
	/// <summary>
	/// Game constants: seconds, the bag limit, the first emblem piece class id and chapter 10.
	/// </summary>
	public static class GameConstant
	{
		public const int OneDaySec = 86400;
		public const int MAX_BAG_LIMIT = 500;
		public const int EMBLEMPIECE = EmblemEnsExtension.HOLYCLASSID;
		public const int MINUTE_TO_SECOND = 60;
		public const int CHAPTER_10 = 10;
	}
}
