/*
 * Runs the Kuroshio challenge rank theme. The rank mail title is localized once at initialization,
 * and the content is built per rank record. On close, the role's reached level (ProgValue) is
 * mailed once, guarded by daily flag 13, and ProgValue is reset. Bonuses of finished but unclaimed
 * tasks are then summed per item class into a second mail. Each step grants expired task bonuses
 * when the server is activated and always zeroes ProgLong3.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	public class Theme_Kuroshio : Theme_Rank
    {
		/// <summary>
		/// These static fields are localized once, when the class is first used, not per mail.
		/// </summary>
		private static string Mail_KuroshioRewardTitleEx = ETModel.Mail.Localize("Mail_KuroshioRewardTitleEx");
		private static string Mail_KuroshioRewardContentEx = ETModel.Mail.Localize("Mail_KuroshioRewardContentEx");
		private static string Mail_KuroshioTaskTitleEx = ETModel.Mail.Localize("Mail_KuroshioTaskTitleEx");
		private static string Mail_KuroshioTaskContentEx = ETModel.Mail.Localize("Mail_KuroshioTaskContentEx");

		protected string RankMailTitle;
		/// <summary>
		/// 3 * 3600 = 10800 seconds.
		/// </summary>
		protected override int BalanceTime => 3 * 3600;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Runs after base initialization; Name is baked into the cached title, so
			// GetRankMailTitle returns this same string every time.
			RankMailTitle = ETModel.Mail.Localize("Mail_BalanceTitle", Name);
		}

		protected override string GetRankMailTitle()
		{
			return RankMailTitle;
		}

		protected override string GetRankMailContent(ETModel.RankRecord record)
		{
			return ETModel.Mail.Localize("Mail_BalanceContent", Name, record.Rank);
		}

		protected override void OnClose(ETModel.Role role, ETModel.Theme theme)
		{
			ETModel.ThemeKuroshio kuroshio = theme as ETModel.ThemeKuroshio;
			int dailyIndex = 13;
			int timeNow = ETModel.DateMgr.Game.Now;
			// The flag is set before the mail is posted and ProgValue is zeroed afterwards, so a
			// second close does not resend the level reward.
			if (theme.ProgValue > 0 && !kuroshio.GetKuroshioDailyValue(dailyIndex))
			{
				kuroshio.SetKuroshioDailyValue(dailyIndex);

				// The level config is looked up by the theme ID and the level value reached.
				var bonus = KuroshioLevelConfigCategory.Instance.GetConfig(theme.ID, theme.ProgValue).GetBonusInfos();
				MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_KuroshioRewardTitleEx, Mail_KuroshioRewardContentEx, null)
                    .SetAttach(bonus, "黑潮挑战", false).SetSendTime(timeNow), role.Guid);
                theme.ProgValue = 0;
			}

			// This merges rewards by ClassId: two tasks that each give 100 of class 5 become a
			// single entry of 5 -> 200.
			Dictionary<int, int> taskList = new Dictionary<int, int>();
			var tasks = theme.GetTasks();
			if (tasks != null)
			{
				foreach (var task in tasks)
				{
					if (theme.IsTaskFinish(task.Value.Id) && !theme.IsTaskBonused(task.Value.Id))
					{
						// The task is marked as bonused before its rewards are gathered, so each
						// task pays once.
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

				// No task mail is sent when no task was newly claimed.
				if (taskList.Count > 0)
				{
					List<ETModel.BonusInfo> bonus = new List<ETModel.BonusInfo>();
					foreach (var b in taskList)
						bonus.Add(ETModel.BonusInfo.Build(b.Key, b.Value, 0));

					MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_KuroshioTaskTitleEx, Mail_KuroshioTaskContentEx, null)
                        .SetAttach(bonus, "黑潮挑战", false).SetSendTime(timeNow), role.Guid);
				}
			}
		}

		protected override void OnStep(ETModel.Role role, ETModel.Theme theme) 
		{
			if (IsServerActivated(theme)) DoExpireTaskBonus(role, theme);
			// ProgLong3 is cleared on every step, whether or not the server is activated.
			theme.ProgLong3 = 0;
        }

    }

	
}
