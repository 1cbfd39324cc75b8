namespace ETHotfix
{
	/// <summary>
	/// Rank ids the repair code deletes or drops: the trial tower's single and all-floor ranks and the team ladder.
	/// </summary>
	public static class LadderRankType
	{
		public const int TrialTower = RankConfig.TrialTowerSingle;
		public const int TrialTowerTime = RankConfig.TrialTowerAll;
		public const int Team = RankConfig.Ladder;
	}
}
