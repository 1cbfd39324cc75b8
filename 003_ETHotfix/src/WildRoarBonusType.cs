namespace ETHotfix
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 names no member.
	/// </summary>
	public enum WildRoarBonusType
	{
		RankDaily = 1,
		ScoreDaily = 2,
		RankWeekly = 3,
	}
}
