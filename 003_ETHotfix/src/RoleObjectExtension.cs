/*
 * Player and ladder helpers: a shop random that stays fixed for the month, a picture score read
 * from an item count, daily and weekly ladder resets with mailed weekly rewards, and win-rate
 * figures.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	//单位拓展方法
	public static partial class RoleObjectExtension
	{
		//获取商店刷新随机数（按月）
		public static RandomX GetDismissShopRandom(this Player self, int id)
		{
			// Uses the stored monthly refresh time, or the month start when it is missing or 0.
			// The seed therefore stays the same for the whole month and differs per shop id.
			var refreshTime = self.Monthly.DismissGoods?.QueryLong("Refresh", 0)?? 0;
			if (refreshTime == 0)
				refreshTime = DateMgr.Game.GetMonthStartTime();

			return self.GetRandom(id + refreshTime);
		}

		//获取图鉴积分
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int GetPictureScore(this Role self)
		{
			return self.GetItemNum(1026); 
		}

		//我的每日刷新
		public static void UpdateDaily(this LadderInfo self)
		{
			//次数刷新
			self.BuyCount = 0;
			self.BattleCount = 0;
			self.ClearWorshipReward();
		}

		//周报酬刷新
		public static void UpdateWeek(this LadderInfo self)
		{
			var rewards = new Dictionary<int, int>();
			//获取本周
			foreach (var rank in LadderWeeklyBonusConfigCategory.Instance.Values)
			{
				// Each tier reached this week and not yet claimed is marked as claimed before the
				// mail is sent. Rewards are grouped by bonus id, so each id becomes one attachment
				// entry.
				if (self.SeasonBattleCount >= rank.NeedValue &&
					!self.IsWeeklyReward(rank.Id))
				{
					self.SetWeeklyReward(rank.Id);
					rewards.AddValue(rank.BonusId1, rank.BonusNum1);
				}
			}
			if( rewards.Count > 0 )
			{
				List<BonusInfo> infos = new List<BonusInfo>();
				foreach(var kv in rewards)
				{
					infos.Add(BonusInfo.Build(kv.Key, kv.Value));	
				}
				Mail.Personal.Create(Mail.Localize("Mail_WeeklyLadderRewardTitle"), Mail.Localize("Mail_WeeklyLadderRewardContent")).SetAttach(infos, "竞技每周奖励").Post(self.Domain.Guid);
			}

			//清理本周排名
			self.SeasonBattleCount = 0;
			self.ClearWeeklyReward();
		}

		//读取免费战斗次数
		public static int GetMaxFreeBattleTimes(this LadderInfo self)
		{
			return 3 + self.Domain.GetProfitInt("LadderExtCount");
		}

		//胜率
		public static float GetWinRate(this LadderInfo self, int fail = 0)
		{
			int  win = self.WinAmount;
			int lose = self.FightAmount;
			// FightAmount is raised to at least wins plus the extra failures. Example: 5 wins, 4
			// fights and fail 2 give 7 fights and a rate of about 71.4 percent; zero fights give
			// 0.
			if (lose < win + fail)
				lose = win + fail;
			if( lose <= 0 )
				return 0;
			return 100f * win / lose;
		}
		//获取战斗信息
		public static (int win, int loss, float rate) GetFightInfo(this LadderInfo self, int fail = 0)
		{
			int  win = self.WinAmount;
			int lose = self.FightAmount;
			if (lose < win + fail)
				lose = win + fail;
			var rate = lose > 0 ? 100f * win / lose : 0;
			return (win, lose, rate);
		}

	}
}
