namespace ETHotfix
{
	/// <summary>
	/// Rank type ids; each takes its RankConfig id. ADVENTURE_MAP_LEVEL is the zone message the
	/// dice map level posts.
	/// </summary>
	public static class RankType
	{
		public const int 月深渊评分 = RankConfig.Abyss;
		public const int 深渊评分 = RankConfig.ZoneAbyss;
		public const int Shopgurad = RankConfig.HomeGuard;
		public const int CastlePeak = RankConfig.CastlePeak;
		public const int Ladder = RankConfig.Ladder;
		public const int GLLYM = RankConfig.RaceTower1;
		public const int ShouCangZhi = RankConfig.Collect;
		public const int WorldTreeLevel = RankConfig.WorldTree;
		public const int MONSTERDISPELBOTTLE = 1;
		public const int ADVENTURE_MAP_LEVEL = IMSGID.MSG_G2CS_ZONE_DICEMAP_UPDATE_PLAYER;
	}
}
