/*
 * Daily refresh zeroes the castle peak battle and purchase counters and calls ClearWorship with
 * 30; weekly refresh zeroes god rank and host.
 */
using ETModel;

namespace ETHotfix
{
	///城堡天梯拓展
	public static partial class RoleObjectExtension
	{
		public static void UpdateDaily(this CastlePeakInfo self)
		{
			self.BattleCount = 0;
			self.GodBattleCount = 0;
			self.GodBuyBattle = 0;
			self.ClearWorship(30);
		}
		//周刷新
		public static void UpdateWeekly(this CastlePeakInfo self)
		{
			self.GodRank = 0;
			self.GodHost = 0;
		}
	}
}
