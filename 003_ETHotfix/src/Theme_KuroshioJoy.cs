/*
 * A Kuroshio rank variant whose payout depends on each role's age. A daily timer fires BalanceTime
 * seconds before the next game day starts. DoBalance then pages through the rank records for that
 * date without awaiting them, and mails rank bonuses only to roles whose day count since creation
 * equals the event's end day. It then re-arms the timer. OnClose and OnStep follow Theme_Kuroshio
 * but use daily flag 6 and this class's mail keys.
 */
namespace ETHotfix
{
	public class Theme_KuroshioJoy : Theme_Rank
	{
		private static string Mail_KuroshioTitle = ETModel.Mail.Localize("Mail_KuroshioTitle");
		/// <summary>
		/// This key is left unlocalized because it is localized per record with the rank as its
		/// argument when the mail is built.
		/// </summary>
		private static string Mail_KuroshioContent = "Mail_KuroshioContent";

		private static string Mail_KuroshioRewardTitle = ETModel.Mail.Localize("Mail_KuroshioRewardTitle");
		private static string Mail_KuroshioRewardContent = ETModel.Mail.Localize("Mail_KuroshioRewardContent");
		private static string Mail_KuroshioTaskTitle = ETModel.Mail.Localize("Mail_KuroshioTaskTitle");
		private static string Mail_KuroshioTaskContent = ETModel.Mail.Localize("Mail_KuroshioTaskContent");


		protected override int BalanceTime => 3 * 3600;

		public override bool CheckRule()
		{
			return Support;
		}

		public override long GetRankDate(long rankDate)
		{
			// The argument is ignored; the stored RankDate is always returned.
			return RankDate;
		}

		protected override void DoBalance(long date)
		{
			//push any records if possible
			DoMyRankBonus(date, ETModel.DateMgr.Game.Now).Coroutine();

			StartTimer();
		}

		protected override void StartTimer()
		{
			// The old timer is deleted first, so at most one balance timer is pending.
			DeleteTimer();

			if (IsOpening())
			{
				// With BalanceTime at 10800, the target is 21:00 of the day. At 22:00
				// (dayStart+79200), delay = 86400-10800-79200 = -3600, which becomes 82800, that
				// is 21:00 the next day.
				int delay = ETModel.DateMgr.Game.GetDayStartTime() + 86400 - BalanceTime - ETModel.DateMgr.Game.Now;
				if (delay <= 0)
					delay += 86400;

				// StartTime is copied into a local so the callback balances the date captured at
				// scheduling.
				long date = StartTime;
				// The delay is in seconds, while TimerComponent takes milliseconds.
				m_TimerId = ETModel.TimerComponent.Instance.Delay(delay * 1000, () => { Balance(date); });
				LogBalanceTime(delay);
			}
		}

		protected async ETModel.ETVoid DoMyRankBonus(long date, long now)
		{
			int times = 0;
			// time is today's local day. start is OpenDelay converted to whole days by integer
			// division, and end adds Duration days to it.
			int time = ETModel.DateMgr.Game.GetLocalDay();
			int start = Config.OpenDelay / 86400;
			int end = start + Config.Duration;
			while (true)
			{
				// Ranks are 1-based. With PER_QUERY_COUNT 50, the pages start at 1, 51, 101, and
				// so on.
				var list = await QueryRecordsAsync(times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, date);
				if (list != null)
					DoRankBonus(list, start, end, time);

				// Paging stops on null or on a short page; a full last page causes one extra,
				// empty query.
				if (list == null || list.Length < PER_QUERY_COUNT)
					break;

				times++;
			}
		}

		protected void DoRankBonus(ETModel.RankRecord[] list, int start, int end, int time)
		{
            int now = ETModel.DateMgr.Game.Now;
			for (int i = 0; i < list.Length; i++)
			{
				//根据玩家创建角色时间计算现在玩家是第几天
				var record = list[i];
				// The role's day number is today minus the creation day taken from its Guid, plus
				// 1. A role created today is on day 1, and only roles exactly on day end are paid.
				if (time - ETModel.DateMgr.Game.GetLocalDay(ETModel.RadixHelper.GetTime(record.Guid)) + 1 != end)
					continue;

				var rankBonus = ThemeKuroshioRankConfigCategory.Instance.GetRankBonus(ID, record.Rank);
				// Ranks with no bonus config are skipped.
				if (rankBonus == null)
					continue;

                MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_KuroshioTitle, ETModel.Mail.Localize(Mail_KuroshioContent, record.Rank), null)
                    .SetAttach(rankBonus.GetBonusList(), "黑潮挑战", false).SetSendTime(now),record.Guid);
            }
		}

		protected override void OnClose(ETModel.Role role, ETModel.Theme theme)
		{
			ETModel.ThemeKuroshioJoy kuroshio = theme as ETModel.ThemeKuroshioJoy;
			int dailyIndex = 6;
			int timeNow = ETModel.DateMgr.Game.Now;
			// This is the same once-per-day level reward as in Theme_Kuroshio, guarded here by
			// flag 6.
			if (theme.ProgValue > 0 && !kuroshio.GetKuroshioJoyDailyValue(dailyIndex))
			{
				kuroshio.SetKuroshioJoyDailyValue(dailyIndex);

				var bonus = KuroshioLevelConfigCategory.Instance.GetConfig(theme.ID, theme.ProgValue).GetBonusInfos();
				MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_KuroshioRewardTitle, Mail_KuroshioRewardContent, null).SetAttach(bonus, "黑潮挑战", false).SetSendTime(timeNow), role.Guid);
				theme.ProgValue = 0;
			}

			System.Collections.Generic.Dictionary<int, int> taskList = new System.Collections.Generic.Dictionary<int, int>();
			var tasks = theme.GetTasks();
			if (tasks != null)
			{
				foreach (var task in tasks)
				{
					if (theme.IsTaskFinish(task.Value.Id) && !theme.IsTaskBonused(task.Value.Id))
					{
						theme.SetTaskBonused(task.Value.Id, true);
						var fisrt = theme.GetTaskConfig(task.Value.Id);
						foreach (ETModel.BonusInfo bInfo in fisrt.GetBonusInfos())
						{
							if (!taskList.ContainsKey(bInfo.ClassId))
								taskList.Add(bInfo.ClassId, 0);
							taskList[bInfo.ClassId] += bInfo.Amount;
						}
					}
				}

				if (taskList.Count > 0)
				{
					System.Collections.Generic.List<ETModel.BonusInfo> bonus = new System.Collections.Generic.List<ETModel.BonusInfo>();
					foreach (var b in taskList)
						bonus.Add(ETModel.BonusInfo.Build(b.Key, b.Value, 0));

					MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_KuroshioTaskTitle, Mail_KuroshioTaskContent, null).SetAttach(bonus, "黑潮挑战", false).SetSendTime(timeNow), role.Guid);
				}
			}
		}

		protected override void OnStep(ETModel.Role role, ETModel.Theme theme) 
		{
			if (IsServerActivated(theme)) DoExpireTaskBonus(role, theme);
			theme.ProgLong3 = 0;
        }
	}
}
