/*
 * Handles message 6103 by performing a quick explore when both unlocks are met and the daily count
 * is below GetExploreQuickMaxTimes. Free uses are spent first. After that, each use costs diamonds
 * from CommonConfig.ExploreQuickCost, indexed by the paid uses so far. Success increments the
 * daily count and calls ExploreQuick with 7200.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 通过消耗钻石来快速探索.
    /// </summary>
    public class CMD_EXPLORE_QUICK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6103;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            if (!role.IsUnlock(UnlockKind.Explore) || !role.IsUnlock(UnlockKind.QuickExplore))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            
            int limit = role.GetExploreQuickMaxTimes();
            int times = role.Daily.ExploreQuickTimes;
            if (times >= limit)
            {
                return ResponseUtil.CommonError("MaxQuickTip");
            }

            int freeTimes = role.Daily.ExploreQuickFreeTimes;
            if (freeTimes < role.GetExploreQuickFreeTimes())
            {
                role.Daily.ExploreQuickFreeTimes++;
            }
            else
            {
                // times - freeTimes counts the paid uses already made. For example, times 5 and
                // freeTimes 2 give index 3, which a 3-entry cost table clamps to 2, its last
                // price.
                int index = times - freeTimes;
                index = Math.Min(index, CommonConfig.ExploreQuickCost.Length - 1);
                int cost = CommonConfig.ExploreQuickCost[index];
                if (!role.CheckDiamond(cost))
                {
                    return ResponseUtil.CommonError("NotEnough_Diamond");
                }

                role.UseDiamond(cost, "快速探索");
            }
            
            role.Daily.ExploreQuickTimes++;
            role.ExploreQuick(7200, "快速探索");
            return ResponseUtil.Success;
        }
    }
}
