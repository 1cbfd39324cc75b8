/*
 * Runs a cross-server zone merge when the configured zone is the merge target. After the config
 * check passes, it logs the source zones and passes the same config and source list to five zone
 * components in turn, awaiting each one before starting the next.
 */
using System;
using System.Linq;

using ETModel;

namespace ETHotfix
{
    public static class ZoneMergeComponentSystem
    {
        /// <summary>
        /// 处理战区合并逻辑
        /// </summary>
        public static async ETTask Execute(this ZoneMergeComponent self)
        {
            CrossServerConfig server = App.Config.CrossServer;
            // 如果当前战区为被合并
            if (server.IsMergedTarget)
            {
                // If the check fails, the method returns before the start log or any component
                // merge runs.
                if (!server.CheckMerge()) return;

                string sources = string.Join(',', server.MergedSource.Select(v => v.ToString()));

                Log.EventBlue($"战区 [{server.Id}] 开始执行合并操作，被合并战区列表为：{sources}");

                // Every component gets the same list, and each await finishes before the next
                // call, so an exception in one step skips the steps after it.
                var serverList = server.GetMergedSources();
                // 1. 执行跨服排行榜合并操作
                await ZoneRankComponent.Instance.MergeAsync(server, serverList);
                // 2. 执行骰子地图数据合并操作
                await ZoneDiceMapMatchComponent.Instance.MergeAsync(server, serverList);
                // 3. 执行神秘商人红包数据合并操作
                await ZoneRedPacketComponent.Instance.MergeAsync(server, serverList);
                // 4. 执行军团战数据合并操作
                await ZoneLegionWarComponent.Instance.MergeAsync(server, serverList);
                // 5. 执行野外咆哮数据合并操作
                await ZoneWildRoarComponent.Instance.MergeAsync(server, serverList);

                Log.EventBlue($"战区 [{server.Id}] 结束执行合并操作");
            }
        }
    }
}
