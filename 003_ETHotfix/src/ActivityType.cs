namespace ETHotfix
{
	/// <summary>
	/// Activity ids.
	/// </summary>
	public static class ActivityType
	{
		/// <summary>
		/// The maze's activity, ActivitiesConfig.Maze.
		/// </summary>
		public const int Maze = ActivitiesConfig.Maze;
		/// <summary>
		/// The daily sign-in, row 14 of ActivitiesConfig (entity ActivityDailySign).
		/// </summary>
		public const int DailySign = ActivitiesConfig.DailySign;
		public const int Punish = 3;
		/// <summary>
		/// The feature card activity: PlayerExtension asks for activity 9 before it reads a feature card.
		/// </summary>
		public const int FeatureCard = 9;
	}
}
