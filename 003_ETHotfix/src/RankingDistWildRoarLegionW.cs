/*
 * Weekly legion board for the wild roar event. At settlement, each ranked legion's reward, chosen
 * by sub-type and rank, is mailed to every player in its weekly member list. That list is then
 * reset for the next week.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	// 噩梦：野外-帮团周排行

	
	public class RankingDistWildRoarLegionW : ALegionRank
	{
		public override int Type => 34;

		protected override int Period => 1;

		protected string m_RankTitle = App.ToLocalize("Mail_WildRoarWeeklyTitle");

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			return score > 0;
		}

		public override async ETTask TryBalanceAsync(int subType, long rankDate, long balanceTime, IEnumerable<RankRecord> list, int balanceType)
		{
			var rankConfig = RankConfigCategory.Instance.Get(Type);
			if (rankConfig != null)
			{
				var category = GetBalanceBonusCategory(rankConfig, balanceType);
				if (category != null)
				{
					var legioncComponent = SingleComponent<LegionComponent>.Instance;
					foreach (var record in list)
					{
						var legion = LegionSystem.GetLegion(legioncComponent, record.Guid);
						if (legion != null)
						{
							var config = category.GetRankBonus(subType, record.Rank);
							if (config != null)
							{
								if (legion.LegionWildRoarInfo.WeeklyMembers != null)
								{
									foreach (var member in legion.LegionWildRoarInfo.WeeklyMembers)
									{
										// Every listed member gets the same attachment, under the
										// weekly title, with the legion's rank in the content.
										MailComponentSystem.Post(Mail.Personal.Create(m_RankTitle, Mail.Localize("Mail_WildRoarWeeklyContent", record.Rank), null).SetAttach(config.GetBonusList(), rankConfig.Name, true).SetSendTime(balanceTime), member);
									}
								}
							}

							// The weekly list is cleared whenever the legion is found, whether or
							// not it earned a reward.
							legion.LegionWildRoarInfo.WeeklyMembers = new List<string>();
						}
					}
				}
			}

			await ETTask.CompletedTask;
		}

	}

}
