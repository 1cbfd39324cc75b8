/*
 * Daily player ranking, type 1014, that admits only positive scores and mails rewards under its
 * own title with a text carrying the rank. Merging copies records from the source zone's Redis
 * connection and logs how many were copied.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 野蛮冲撞5条件之一
    /// </summary>
    public class ZoneRankingZoneWildRoarPlayerD : AZoneRankHandler
    {
        public override int Type => 1014;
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

        protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate,
                int balanceType)
        {
            return Mail.Localize("Mail_WildRoarContent2", record.Rank);
        }
        
        public override async ETTask MergeAsync(CrossServerConfig source)
        {
            // The value returned by CopyFromAsync is logged as the number of merged records.
            var ret = await CopyFromAsync(source.GetRedisConnection(), 0, 0);
            Log.Event($"[排行榜-{Type}] 从战区 [{source.Id}] 合并 {ret} 条记录");
        }
    }
}
