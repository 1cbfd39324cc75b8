namespace ETHotfix
{
	/// <summary>
	/// Activity ids.
	/// </summary>
	public static class ActivityType
	{
		public const int Maze = 1;
		public const int DailySign = 2;
		public const int Punish = 3;
	}
}
