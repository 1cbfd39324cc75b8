/*
 * Settles diamond adventure progress at most once per day, only while the feature is open. A first
 * run (RefreshDay 0) promotes to NextLevel if it is higher and starts a fresh run. Later runs
 * count the days with weekday index 2, 4 or 6 since RefreshDay. For each counted day, a cleared
 * run is promoted, otherwise the level drops by one, not below 0 and not while a fantasy card is
 * active. Every run ends by resetting the run state to today.
 */
using ETModel;

namespace ETHotfix
{
	///钻石冒险拓展
	public static partial class RoleObjectExtension
	{
		//需要更新日数据
		public static void UpdateDaily(this DiamondAdventure self)
		{
			int CountTargetWeekdays(int startTime, int today)
			{
				// Each full week adds three counted days, and leftover days are checked one by one
				// after the start day. Example: 10 days from a start on index 1 gives 1 week for
				// 3, then indices 2, 3 and 4 add 2, so 5 in total.
				int startDay = (today - startTime) / GlobalConstant.SecondOneDay;
				int count = startDay / 7 * 3;
				int remainDays = startDay % 7;
				int startWeekDay = DateMgr.Game.GetDayOfWeek(startTime);
				for (int i = 1; i <= remainDays; i++)
				{
					int dayIndex = (startWeekDay + i) % 7;
					switch (dayIndex)
					{
						case 2:
						case 4:
						case 6:
							count++;
							break;
					}
				}
				return count;
			}
			if (self.Domain.Player.IsOpenDiamondAdventure())
			{
				var nowDayStartTime = DateMgr.Game.GetDayStartTime(DateMgr.Game.Now);
				//首次记录刷新时间
				if (self.RefreshDay == 0)
				{
					if(self.NextLevel > self.Level)
					{
						self.Level = self.NextLevel;
						self.SetTaskValue(5, self.Level + 1);
						TA.LogDiamondAdventureBattle(self.Domain.Player, 100, DateMgr.Game.GetWeekStartTime(),
							self.Domain.Player.DiamondAdventure.Level, self.Domain.Player.DiamondAdventure.InNode - 1, 0, true);
					}
					self.InNode = 0;
					self.State = 0;
					self.IsOver = false;
					self.RefreshDay = nowDayStartTime;
					self.GetDiamond = 0;
				}
				//按经过的天数结算
				if (self.RefreshDay < nowDayStartTime)
				{
					var weekDays = CountTargetWeekdays(self.RefreshDay, nowDayStartTime);
					// After a promotion inside the loop, IsOver is cleared, so each remaining
					// counted day lowers the level instead.
					for (int i = 0; i < weekDays; i++)
					{
						//是否通关
						if (self.IsOver)
						{
							if (self.NextLevel > self.Level)
							{
								self.Level = self.NextLevel;
								self.SetTaskValue(5, self.Level + 1);
								TA.LogDiamondAdventureBattle(self.Domain.Player, 100, DateMgr.Game.GetWeekStartTime(),
								self.Domain.Player.DiamondAdventure.Level, self.Domain.Player.DiamondAdventure.InNode - 1, 0, true);

								self.InNode = 0;
								self.State = 0;
								self.IsOver = false;
								self.RefreshDay = nowDayStartTime;
								self.GetDiamond = 0;
							}
						}
						else
						{
							//幻想卡生效期间不降级
							if (!self.Domain.IsInFantasyCard())
							{
								self.Level -= 1;
								if (self.Level < 0)
								{
									self.Level = 0;
								}
							}
						}
					}
					self.InNode = 0;
					self.State = 0;
					self.IsOver = false;
					self.RefreshDay = nowDayStartTime;
					self.GetDiamond = 0;
				}
			}
		}
	}
}
