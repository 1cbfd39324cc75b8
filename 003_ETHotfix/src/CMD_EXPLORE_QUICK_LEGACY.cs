/*
 * Handles message 6104 with the same free-then-paid quick explore flow, but the limits and
 * counters come from the Explore info's Last* fields. After charging, it increments LastQuickTimes
 * and splits LastQuickChapter into a main and a sub level. It then calls ExploreQuick and
 * OnExploreQuick with a time of 7200.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 通过消耗钻石来快速探索.
    /// </summary>
    public class CMD_EXPLORE_QUICK_LEGACY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6104;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            if (!role.IsUnlock(UnlockKind.Explore) || !role.IsUnlock(UnlockKind.QuickExplore))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            
            ExploreInfo info = role.Explore;
            int limit = info.LastMaxQuickTimes;
            int times = info.LastQuickTimes;
            if (times >= limit)
            {
                return ResponseUtil.CommonError("MaxQuickTip");
            }

            int freeTimes = info.LastQuickFreeTimes;
            if (freeTimes < info.LastMaxQuickFreeTimes)
            {
                info.LastQuickFreeTimes++;
            }
            else
            {
                // This is the paid-use index, clamped to the last cost entry as in
                // CMD_EXPLORE_QUICK.
                int index = times - freeTimes;
                index = Math.Min(index, CommonConfig.ExploreQuickCost.Length - 1);
                int cost = CommonConfig.ExploreQuickCost[index];
                if (!role.CheckDiamond(cost))
                {
                    return ResponseUtil.CommonError("NotEnough_Diamond");
                }

                role.UseDiamond(cost, "快速探索");
            }
            
            info.LastQuickTimes++;
            int chapter = info.LastQuickChapter;
            // The chapter packs two parts as main * 10000 + sub. For example, 30012 splits into
            // main 3 and sub 12.
            int mainLevel = chapter / 10000;
            int subLevel = chapter % 10000;
            int time = 7200;
            role.ExploreQuick(mainLevel, subLevel, time, "快速探索", false);
            role.OnExploreQuick(mainLevel, subLevel, time, true);
            return ResponseUtil.Success;
        }
    }
}
