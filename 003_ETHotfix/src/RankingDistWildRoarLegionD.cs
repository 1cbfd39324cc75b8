/*
 * Daily legion board for the wild roar event. At settlement, each ranked legion's reward, chosen
 * by sub-type and rank, is mailed to every player in its daily member list. That list is then
 * reset for the next day.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	// 噩梦：野外-帮团日排行

	
	public class RankingDistWildRoarLegionD : ALegionRank
	{
		public override int Type => 32;

		protected override int Period => 0;

		protected string m_RankTitle = App.ToLocalize("Mail_WildRoarTitle");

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
						// Records hold legion guids; any legion that can't be found is skipped.
						var legion = LegionSystem.GetLegion(legioncComponent, record.Guid);
						if (legion != null)
						{
							var config = category.GetRankBonus(subType, record.Rank);
							if (config != null)
							{
								if (legion.LegionWildRoarInfo.Members != null)
								{
									foreach (var member in legion.LegionWildRoarInfo.Members)
									{
										MailComponentSystem.Post(Mail.Personal.Create(m_RankTitle, Mail.Localize("Mail_WildRoarContent", record.Rank), null).SetAttach(config.GetBonusList(), rankConfig.Name, true).SetSendTime(balanceTime), member);
									}
								}
							}

							// The member list is replaced whenever the legion is found, even when
							// no reward applied, so each settlement starts a fresh list.
							legion.LegionWildRoarInfo.Members = new List<string>();
						}
					}
				}
			}

			await ETTask.CompletedTask;
		}

	}
}
