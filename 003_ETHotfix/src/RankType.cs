namespace ETHotfix
{
	/// <summary>
	/// Rank type ids; each takes its RankConfig id. ADVENTURE_MAP_LEVEL is the zone message the
	/// dice map level posts.
	/// </summary>
	public static class RankType
	{
		public const int 月深渊评分 = 31; // RankConfig.Abyss
		public const int 深渊评分 = 1012; // RankConfig.ZoneAbyss
		public const int Shopgurad = 24; // RankConfig.HomeGuard
		public const int CastlePeak = 22; // RankConfig.CastlePeak
		public const int Ladder = 9; // RankConfig.Ladder
		public const int GLLYM = 12; // RankConfig.RaceTower1
		public const int ShouCangZhi = 10; // RankConfig.Collect
		public const int WorldTreeLevel = 30; // RankConfig.WorldTree
		public const int MONSTERDISPELBOTTLE = 1;
		public const int ADVENTURE_MAP_LEVEL = 16002;
	}
}
