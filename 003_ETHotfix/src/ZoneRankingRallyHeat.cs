/*
 * Heat ranking, type 1998, whose sort value is the raw score with no time part. Only positive
 * scores enter, and member resolution does nothing.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 集结赛热度排行
    /// </summary>
    public class ZoneRankingRallyHeat : ZoneRankingTheme
    {
        public override int Type => 1998;

        protected override long BuildSortValue(int subType, long score, long joinTime)
        {
            return score;
        }

        protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
        {
            // The cast through int truncates the sort value to 32 bits before it widens to long;
            // the payload is derived from the entry's guid.
            entry.Score = (long)(int)sortValue;
            entry.Payload = RankConfig.FromRankGuid(entry.Guid, 1000);
        }

        public override async ETTask ResolveAsync(RankMember member)
        {
            await ETTask.CompletedTask;
        }

        public override async ETTask ResolveAsync(RankMember[] members)
        {
            await ETTask.CompletedTask;
        }

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return time;
        }

        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            return score > 0;
        }
    }
}
