/*
 * Ranking handler for rank type 2031 on service 0 with period 98, allowing tied ranks; each winner
 * gets a localized mail whose content carries the rank.
 */
using ETModel;

namespace ETHotfix
{
    public class AreaRankingGodFall : AAreaRankHandler
    {
        public override int Type => 2031;
        protected override int Service => 0;
        protected override int Period => 98;
        public override bool SupportSameRank => true;

        /// <summary>
        /// Localized once when the handler is created and reused for every reward mail.
        /// </summary>
        protected string m_RankTitle = App.ToLocalize("Mail_AreaGodFallRankTitle");

        protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return m_RankTitle;
        }

        protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return App.ToLocalize("Mail_AreaGodFallRankContent", record.Rank);
        }

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return time;
        }
    }
}
