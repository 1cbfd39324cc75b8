/*
 * Abyss leaderboard on monthly periods (Period 2), where CheckRule accepts a score only when it is
 * above zero.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 深渊
	
	public class RankingAbyss : ARankHandler
	{
		public override int Type => 31;
		protected override int Period => 2;

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			return score > 0;
		}
	}
}
