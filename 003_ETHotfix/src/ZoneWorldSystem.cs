/*
 * Keeps the zone world in step with its dists. Init creates the world and applies dist open times,
 * and Load and SyncDistTime only ever move the zone's first and last times later. On each late
 * update, a dirty world pushes an incremental export through PostDists, then flushes and saves; a
 * dist that asks for data gets a full export. On merged servers, exports are filtered by merge
 * time, and empty sections are dropped before sending.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneWorldLateUpdateSystem: LateUpdateSystem<ZoneWorldComponent>
    {
        public override void LateUpdate(ZoneWorldComponent self)
        {
            ZoneWorldSystem.LateUpdate(self);
        }
    }

    [ObjectSystem]
    public class ZoneWorldLoadSystem: LoadSystem<ZoneWorldComponent>
    {
        public override void Load(ZoneWorldComponent self)
        {
            ZoneWorldSystem.Load(self);
        }
    }

    public static class ZoneWorldSystem
    {
        public static async ETTask Init(this ZoneWorldComponent self)
        {
            var world = await ServerDomain.Create<ZoneWorld>();
            self.World = world;
            if (self.World.Misc.DataVersion != 1)
            {
                self.World.Misc.DataVersion = 1;
            }
            self.Load();
        }
        
        public static void Load(this ZoneWorldComponent self)
        {
            var server = App.Config.CrossServer;
            var config = server.MainDistConfig;
            if (config != null)
            {
                // Times are normalised to the day start of the open time and can only raise the
                // stored value; for example, a stored first time later than the main dist's open
                // day is kept.
                int time = DateMgr.Game.GetDayStartTime(config.OpenTime);
                if (self.World.Zone.ZoneFirstTime < time)
                {
                    self.World.Zone.ZoneFirstTime = time;
                }
            }
            config = server.LastDistConfig;
            if (config != null)
            {
                int time = DateMgr.Game.GetDayStartTime(config.OpenTime);
                if (self.World.Zone.ZoneLastTime < time)
                {
                    self.World.Zone.ZoneLastTime = time;
                }
            }
        }

        /// <summary>
        /// The same raise-only rule applies to a time reported by one dist; a dist that is both the
        /// main dist and the last dist updates both times.
        /// </summary>
        public static void SyncDistTime(this ZoneWorldComponent self, int dist, long dayStartTime)
        {
            var server = App.Config.CrossServer;
            if (dist == server.MainDist)
            {
                if (self.World.Zone.ZoneFirstTime < dayStartTime)
                {
                    self.World.Zone.ZoneFirstTime = dayStartTime;
                }
            }
            if (server.LastDistConfig != null && server.LastDistConfig.DistId == dist)
            {
                if (self.World.Zone.ZoneLastTime < dayStartTime)
                {
                    self.World.Zone.ZoneLastTime = dayStartTime;
                }
            }
        }

        /// <summary>
        /// RecycleAsync only waits on a zero-delay timer, so Unload finishes after that wait,
        /// between the two log lines.
        /// </summary>
        public static async ETTask Unload(this ZoneWorldComponent self)
        {
            Log.EventYellow("等待保存战区服数据。");
            await self.RecycleAsync();
            Log.EventYellow("战区服数据保存完毕。");
        }
        
        public static void LateUpdate(this ZoneWorldComponent self)
        {
            if (self.World != null && self.World.IsDirty)
            {
                // The export happens before Flush and Save, and only while the world is marked
                // dirty.
                self.World.SyncToReomte();
                self.World.Flush();
                GameWorldSystem.Save(self.World);
            }
        }

        private static async ETTask RecycleAsync(this ZoneWorldComponent self)
        {
            await TimerComponent.Instance.WaitAsync(0);
        }
        
        public static void SyncToReomte(this ZoneWorld self)
        {
            var data = self.ExportToRemote(true);
            if (data != null)
            {
                Api.Zone.PostDists(7036, data, 0);
            }
        }

        /// <summary>
        /// Sends a full, non-incremental export to one dist as 7035. Nothing is sent while World is
        /// null or the export is empty.
        /// </summary>
        public static void SyncRemote(this ZoneWorldComponent self, int dist)
        {
            var data = self.World?.ExportToRemote(false);
            if (data != null)
            {
                Api.Zone.PostDist(dist, 7035, data);
            }
        }
        
        private static DData ExportToRemote(this ZoneWorld self, bool incremental)
        {
            DData result = self.ExportToReplica(incremental);
            // No export is sent before the app is ready, even when there is data.
            if (result == null || !App.IsReady)
            {
                return null;
            }
            var server = App.Config.CrossServer;
            // Unmerged servers send the export as is; only merged servers filter the p2 section.
            if (!server.IsMerged)
            {
                return result;
            }
            DData profiles = result.QueryData("p2");
            Filter(SingleComponent<ZoneWorldComponent>.Instance, server, profiles, incremental);
            TrySetData(result, "p2", profiles);
            // If filtering leaves the export with no keys, it becomes null, so callers send
            // nothing.
            if (result.Count > 0)
            {
                return result;
            }
            return null;
        }
        
        /// <summary>
        /// Applies MergedTime filtering to p5 and p6, then the god region and daily boss filters,
        /// all to the same profile data.
        /// </summary>
        private static void Filter(this ZoneWorldComponent self, CrossServerConfig server, DData profile, bool incremental)
        {
            server.FilterWorldKey(profile, server.MergedTime, "p5", incremental);
            server.FilterWorldKey(profile, server.MergedTime, "p6", incremental);

            ZoneGodRegionComponentSystem.Filter(SingleComponent<ZoneGodRegionComponent>.Instance, server,profile,incremental);
            ZoneDailyBossComponentSystem.Filter(SingleComponent<ZoneDailyBossComponent>.Instance, server,profile,incremental);
        }
        
        /// <summary>
        /// An emptied section is removed rather than sent empty.
        /// </summary>
        private static void TrySetData(DData result, string key, DData value)
        {
            if (value.Count == 0)
            {
                result.Remove(key);
            }
            else
            {
                result.Set(key, value);
            }
        }

        public static async ETTask MSG_G2CS_WORLD_LOAD_DATA(this ZoneWorldComponent self, DData args)
        {
            self.SyncRemote(args.QueryInt("dist"));
        }
    }
}
