namespace ETHotfix
{
	/// <summary>
	/// Rank type ids of the district legion ranks a dismissed legion is taken off. These values are
	/// fixed by no file: they take the next free district rank ids after RankConfig.JobTrial4 (41).
	/// </summary>
	public static class RankID
	{
		public const int Legion = 42;
		public const int LegionContribute = 43;
		public const int LegionWarBalance = 44;
		public const int LegionWarHonour = 45;
		public const int LegionBossDiamond = 46;
		public const int LegionBossContribution = 47;
	}
}
