/*
 * Daily (Period 0) personal board for the wild roar event. CheckRule admits only positive scores,
 * and reward mail uses a fixed title with the player's rank in the content.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 噩梦：野外-个人日排行

	
	public class RankingDistWildRoarPlayerD : ARankHandler
	{
		public override int Type => 33;

		protected override int Period => 0;

		protected string m_RankTitle = App.ToLocalize("Mail_WildRoarTitle2"); 

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			return score > 0;
		}

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return m_RankTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return Mail.Localize("Mail_WildRoarContent2", record.Rank);
		}

	}
}
