/*
 * Permanent per-race hero boards. ARankingHero ranks by the role's hero power for its Race and
 * adds that race's hero value from the figure as Payload. The six subclasses only pair a board
 * Type with a Race.
 */
using ETModel;

namespace ETHotfix
{
	// 英雄
	
	public abstract class ARankingHero : ARankHandler
	{
		protected override int Period => 99;
		protected abstract int Race { get; }
		protected override long GetUnlockScore(Role role) => role.SerProfile.GetRankHeroPower(Race);

		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			// Race indexes FigureType.RaceHeros to pick the figure key that is read into Payload.
			member.Payload = figure.QueryInt(FigureType.RaceHeros[Race]);
		}
	}
	
	public class RankingHero1 : ARankingHero
	{
		public override int Type => 1;
		protected override int Race => 1;
	}
	
	public class RankingHero2 : ARankingHero
	{
		public override int Type => 2;
		protected override int Race => 2;
	}
		
	
	public class RankingHero3 : ARankingHero
	{
		public override int Type => 3;
		protected override int Race => 3;
	}
		
	
	public class RankingHero4 : ARankingHero
	{
		public override int Type => 4;
		protected override int Race => 4;
	}
		
	
	public class RankingHero5 : ARankingHero
	{
		public override int Type => 5;
		protected override int Race => 5;
	}
		
	
	public class RankingHero6 : ARankingHero
	{
		public override int Type => 6;
		protected override int Race => 6;
	}
}
