/*
 * Zone dan helpers: daily and weekly resets, a fixed free battle count of 5, the diamond price of
 * the next bought battle, and whether now falls within this week's season window.
 */
using ETModel;

namespace ETHotfix
{
	public static class ZoneDanInfoExtension
	{
		public static void UpdateDaily(this ZoneDanInfo self)
		{
			self.BattleCount = 0;
			self.WinCount = 0;
			self.ClearWorship();
			self.ClearDailyReward();
		}
		public static void UpdateWeekly(this ZoneDanInfo self)
		{
			self.MaxRankId = 0;
			self.ClearRankReward(30);
		}
		//获取最大挑战次数
		public static int GetMaxFreeBattleNum(this ZoneDanInfo self)
		{
			return 5;
		}
		//获取花费的钻石数
		public static int GetBuyBattleNumDiamond(this ZoneDanInfo self)
		{
			// Picks the first tier whose threshold is above BattleCount, or else the last tier.
			// Example: thresholds 5 and 10 with BattleCount 7 give tier 1.
			int i = 0;
			for (int j = 0; j < CommonConfig.ZoneDanWorBattleNum.Length; j++)
			{
				i = j;
				if(self.BattleCount < CommonConfig.ZoneDanWorBattleNum[j])
				break;
			}
			return CommonConfig.ZoneDanWorBattleDiamond[i];
		}
		//判断赛季是否开启
		public static bool InSeason()
		{
			long nowTime = DateMgr.Game.Now;
			long monthStartTime = DateMgr.Game.GetWeekStartTime();
			// The window ends one day plus ten minutes before the next week starts.
			long monthEndTime = monthStartTime + GlobalConstant.SecondOneWeek - GlobalConstant.SecondOneDay - GlobalConstant.SecondOneTenMinute;
			if(nowTime < monthStartTime || nowTime > monthEndTime)
			{
				return false;
			}
			return true;
		}
	}
}
