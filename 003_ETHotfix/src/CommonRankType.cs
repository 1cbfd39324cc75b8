namespace ETHotfix
{
	/// <summary>
	/// Rank type ids the role's power updates post; each takes the RankConfig id whose rank handler
	/// scores the same value (RankingPower 7, ZoneRankingPower 1001 by max power, ZoneRankingHero
	/// 1002 by RankZoneHeroPower, RankingHero1..6 by race hero power from HumanPower on).
	/// </summary>
	public static class CommonRankType
	{
		public const int Power = RankConfig.Power;
		public const int MaxPower = RankConfig.ZonePower;
		public const int Robot = RankConfig.ZoneHero;
		public const int HumanPower = RankConfig.Hero1;
	}
}
