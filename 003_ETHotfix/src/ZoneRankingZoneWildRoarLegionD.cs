/*
 * Daily legion ranking, type 1013. On balance, each ranked legion that still exists mails its rank
 * bonus to every name in its LegionWildRoarInfo.Members list, then empties that list. The title is
 * localized once, when the handler is created.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 野蛮冲撞5条件之一
    /// </summary>
    public class ZoneRankingZoneWildRoarLegionD : AZoneLegionRank
    {
        public override int Type => 1013;
        protected override int Period => 0;

        protected string m_RankTitle = App.ToLocalize("Mail_WildRoarTitle");

        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            return score > 0;
        }

        public override async ETTask TryBalanceAsync(int subType, long rankDate, long balanceTime,
                IEnumerable<RankRecord> list, int balanceType)
        {
            var rankConfig = RankConfigCategory.Instance.Get(Type);
            if (rankConfig != null)
            {
                // The bonus table depends on the balance type; with no table or no rank config,
                // nothing is mailed and no list is cleared.
                var bonusConfig = GetBalanceBonusCategory(rankConfig, balanceType);
                if (bonusConfig != null)
                {
                    foreach (var record in list)
                    {
                        // Record guids are legion ids, and a legion that no longer exists is
                        // skipped.
                        var legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, record.Guid);
                        if (legion != null)
                        {
                            var rankBonus = bonusConfig.GetRankBonus(subType, record.Rank);
                            // A rank with no bonus row sends no mail but does not stop the loop,
                            // and the legion's member list is still emptied.
                            if (rankBonus != null)
                            {
                                var members = legion.LegionWildRoarInfo.Members;
                                if (members != null)
                                {
                                    foreach (var member in members)
                                    {
                                        // Each member gets a separate mail with the legion's rank,
                                        // stamped with the balance time.
                                        var mc = Mail.Personal.Create(m_RankTitle,
                                                        Mail.Localize("Mail_WildRoarContent", record.Rank))
                                                .SetAttach(rankBonus.GetBonusList(), rankConfig.Name, true)
                                                .SetSendTime(balanceTime);
                                        MailComponentSystem.Post(mc, member);
                                    }
                                }
                            }

                            // 将军团野蛮冲撞人数清空
                            legion.LegionWildRoarInfo.Members = new List<string>();
                        }
                    }
                }
            }

            await ETTask.CompletedTask;
        }
    }
}
