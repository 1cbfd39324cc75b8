namespace ETHotfix
{
	/// <summary>
	/// Rank ids the repair code deletes or drops: the trial tower's single and all-floor ranks and the team ladder.
	/// </summary>
	public static class LadderRankType
	{
		public const int TrialTower = 25; // RankConfig.TrialTowerSingle
		public const int TrialTowerTime = 26; // RankConfig.TrialTowerAll
		public const int Team = 9; // RankConfig.Ladder
	}
}
