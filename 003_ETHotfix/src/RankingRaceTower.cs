/*
 * Permanent tower boards per race, each reading the role's record 1516 for its Race. The base
 * class serves race 1 as Type 12, and each subclass swaps in Race 2 to 5 with Types 13 to 16.
 */
using ETModel;

namespace ETHotfix
{
	// 爬塔：种族

	
	public class RankingRaceTower : ARankHandler
	{
		public override int Type => 12;
		protected override int Period => 99;
		
		protected virtual int Race => 1;

		protected override long GetUnlockScore(Role role) => role.GetRecord(1516, Race);
	}
	
	public class RankingRace2Tower : RankingRaceTower
	{
		public override int Type => 13;
		protected override int Race => 2;
	}
	
	public class RankingRace3Tower : RankingRaceTower
	{
		public override int Type => 14;
		protected override int Race => 3;
	}
	
	public class RankingRace4Tower : RankingRaceTower
	{
		public override int Type => 15;
		protected override int Race => 4;
	}
	
	public class RankingRace5Tower : RankingRaceTower
	{
		public override int Type => 16;
		protected override int Race => 5;
	}
}
