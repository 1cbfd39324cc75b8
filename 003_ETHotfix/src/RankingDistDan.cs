/*
 * Weekly (Period 1) nightmare-tier board whose reward mail uses one fixed localized title and a
 * content line filled with the record's rank.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 噩梦段位
	
	public class RankingDistDan : ARankHandler
	{
		public override int Type => 23;

		protected override int Period => 1;

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return m_RankTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return App.ToLocalize($"Mail_DistDanRewardContent", record.Rank);
		}

		protected string m_RankTitle = App.ToLocalize("Mail_DistDanRewardTitle"); 

	}
}
