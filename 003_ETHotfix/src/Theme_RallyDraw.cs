/*
 * Rally draw rank theme that, after the base rank logging, queries members 1 to count of its own
 * rank type at the rank date and logs them.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_RallyDraw : Theme_RankHomoTask
    {
        protected override async ETTask LogTARank(int count)
        {
            await base.LogTARank(count);
            int type = (int)ProtoEnum.RankType.RT_大聚会抽奖;

            var members = await Api.Rank.QueryMembersAsync(type, ID, 1, count, RankDate);
            TA.LogRank(type, ID, RankDate, Name, members);
        }
    }
}
