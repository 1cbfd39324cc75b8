/*
 * Permanent castle-peak board that decodes its stored values through CastlePeakConfig and settles
 * by mailing each record a reward. ResolveScore fills Payload and Score, and TryBalanceAsync then
 * uses that pair both to look up the reward config and to build the mail content.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	// 堡垒之巅
	
	public class RankingCastlePeak : ARankHandler
	{
		public override int Type => 22;
		protected override int Period => 99;
		
		protected readonly string m_MailTitle = App.ToLocalize("Mail_DailyCastlePeakTitle");
		protected readonly string m_MailContent = "Mail_DailyCastlePeakContent";

        protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
		{
			// The low 30 bits are shifted off before ParseScore splits the rest in two: the second
			// part goes to Score and the first to Payload.
			var (level, time) = CastlePeakConfig.ParseScore((int) ((long) sortValue >> 30));
			entry.Score = time;
			entry.Payload = level;
		}

		public override async ETTask TryBalanceAsync(int subType, long rankDate, long balanceTime, IEnumerable<RankRecord> list, int balanceType)
		{
			foreach (var record in list)
			{
				var difficulty = record.Payload;
				var level = (int) record.Score;

				var dailyRewardConfig = CastlePeakDailyRewardConfigCategory.Instance.GetConfig(difficulty, level);
				// The loop ends at the first record with no reward config, so no record after it
				// gets mail.
				if (dailyRewardConfig == null)
					break;
				var bonusList = dailyRewardConfig.GetBonusList();
				if (dailyRewardConfig == null)
					break;
				var rank = CastlePeakDataConfigCategory.Instance.GetRankByScore(difficulty, level);
				MailComponentSystem.Post(Mail.Personal.Create(m_MailTitle,
					App.ToLocalize(m_MailContent, CastlePeakConfig.GetRegionNameKey(difficulty), rank), null).SetAttach(bonusList, "堡垒之巅", false).SetSendTime(balanceTime), record.Guid);
			}

			await ETTask.CompletedTask;
		}
	}
}
