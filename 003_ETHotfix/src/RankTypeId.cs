namespace ETHotfix
{
	/// <summary>
	/// Rank type id of the zone legion war.
	/// </summary>
	public static class RankTypeId
	{
		public const int LegionWar = RankConfig.ZoneLegionWar;
	}
}
