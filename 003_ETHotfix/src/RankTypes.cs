namespace ETHotfix
{
	/// <summary>
	/// Rank type ids of the rank handlers; each takes its RankConfig id.
	/// </summary>
	public static class RankTypes
	{
		public const int Race6Tower = 17; // RankConfig.RaceTower6
		public const int Remnant = 27; // RankConfig.Remnant
		public const int Theme = 999; // RankConfig.Theme
		public const int Tohno = 21; // RankConfig.Tohno
		public const int Tower = 8; // RankConfig.Tower
		public const int TrialTowerAll = 26; // RankConfig.TrialTowerAll
		public const int TrialTowerSingle = 25; // RankConfig.TrialTowerSingle
		public const int WorldTree = 30; // RankConfig.WorldTree
	}
}
