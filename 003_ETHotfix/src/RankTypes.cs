namespace ETHotfix
{
	/// <summary>
	/// Rank type ids of the rank handlers; each takes its RankConfig id.
	/// </summary>
	public static class RankTypes
	{
		public const int Race6Tower = RankConfig.RaceTower6;
		public const int Remnant = RankConfig.Remnant;
		public const int Theme = RankConfig.Theme;
		public const int Tohno = RankConfig.Tohno;
		public const int Tower = RankConfig.Tower;
		public const int TrialTowerAll = RankConfig.TrialTowerAll;
		public const int TrialTowerSingle = RankConfig.TrialTowerSingle;
		public const int WorldTree = RankConfig.WorldTree;
	}
}
