/*
 * Weekly ladder board ranked by the role's ladder score and settled in two modes. A balanceType of
 * 1 picks the daily title, content and log tag; any other value picks the weekly ones.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 天梯
	
	public class RankingLadder : ARankHandler
	{
		public override int Type => 9;

		protected override int Period => 1;

		protected override long GetUnlockScore(Role role) => role.LadderInfo.Score;
		/// <summary>
		/// Both titles are localized once per handler instance, not once per mail.
		/// </summary>
		private readonly string Mail_DailyLadderTitle = Mail.Localize("Mail_DailyLadderTitle");
		private readonly string Mail_WeeklyLadderTitle = Mail.Localize("Mail_WeeklyLadderTitle");

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return balanceType != 1 ? Mail_WeeklyLadderTitle : Mail_DailyLadderTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return balanceType != 1 ? App.ToLocalize("Mail_WeeklyLadderContent", record.Rank) : App.ToLocalize("Mail_DailyLadderContent", record.Rank);
		}

		protected override string GetMailBonusLog(RankConfig config, int balanceType)
		{
			return balanceType != 1 ? "竞技每周奖励" : "竞技每日奖励";
		}
	}
}
