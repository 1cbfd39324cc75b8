/*
 * Caches player figure data, each a DData keyed by guid, for local, cross-server and area players,
 * and keeps it current. Readers go through AssureLoaded, which checks IsValid, copies figures of
 * online local players directly and sends the rest through the shared Task: single guids go to
 * LoadFigureAsync and lists go to LoadFigures in batches. Figures fetched from the zone are listed
 * in ZoneDatas and dropped on a dirty message or reset; figures fetched from an area carry a load
 * time in AreaDatas. In the other direction, guids a zone or area requested are kept in Sync2Zone
 * or Sync2Area, SetSyncDirty marks changed ones, and Scan pushes them on its next tick.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static class FigureComponentSystem
    {
        /// <summary>
        /// Age, in DateMgr.Game.Now units, at which IsValid treats an area-loaded figure as stale,
        /// so the next read fetches it again.
        /// </summary>
        private const int AreaExpiredTime = 45;
        /// <summary>
        /// Age at which Scan evicts an area-loaded figure outright; being above AreaExpiredTime, an
        /// entry between 45 and 60 can still be read through Get but is refetched by any async
        /// read.
        /// </summary>
        private const int AreaScanTime = 60;

        /// <summary>
        /// The scan period (5 s) is not fixed by any file.
        /// </summary>
        public static void Awake(this FigureComponent self)
        {
            // Waits on a single guid run LoadFigureAsync and waits on a list run LoadFigures; the
            // batch path must finish with Task.SetResult, which the list loaders below do.
            self.Task = ShareTask.Create(self.LoadFigureAsync).SetBatch(self.LoadFigures);
            // The first scan is delayed by a random amount below 10000, after which Scan runs on
            // the given period.
            self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 5, self.Scan, nameof(FigureComponent));
        }

        public static void Load(this FigureComponent self)
        {
            // Points the existing Task and Scanner at this class's methods again instead of
            // creating new ones; Scanner may be null if Awake has not run.
            self.Task.Set(self.LoadFigureAsync).SetBatch(self.LoadFigures);
            self.Scanner?.Set(self.Scan);
        }
        /// <summary>
        /// Runs on every scanner tick: pushes figures marked dirty to the zone, then to the area,
        /// then evicts area figures that have reached AreaScanTime.
        /// </summary>
        private static void Scan(this FigureComponent self)
        {
            if (self.Sync2ZoneDirty.Count > 0)
            {
                // One slot more than the dirty count, for the extra "dist" entry that tells the
                // zone which district sent the batch.
                DData data = new(self.Sync2ZoneDirty.Count + 1);
                data.Set("dist", App.DistId);
                foreach (var guid in self.Sync2ZoneDirty)
                {
                    // A guid marked dirty but removed from Datas since then is left out of the
                    // push.
                    if (self.Datas.TryGetValue(guid, out DData figure))
                    {
                        data.Set(guid, figure);
                    }
                }
                // Cleared before posting, so marks made later are collected on the next tick
                // rather than lost.
                self.Sync2ZoneDirty.Clear();
                Api.Zone.PostZones(9003, data);
            }

            if (self.Sync2AreaDirty.Count > 0)
            {
                DData data = new(self.Sync2AreaDirty.Count);
                foreach (var guid in self.Sync2AreaDirty)
                {
                    if (self.Datas.TryGetValue(guid, out DData figure))
                    {
                        data.Set(guid, figure);
                    }
                }
                self.Sync2AreaDirty.Clear();
                Api.Area.PostArea(10005, data);
            }

            if (self.AreaDatas.Count > 0)
            {
                var now = DateMgr.Game.Now;
                List<string> removes = null;
                foreach (var kv in self.AreaDatas)
                {
                    // Example: loaded at 100, the entry survives the tick at 159 and is evicted at
                    // 160 or later.
                    if (now - kv.Value >= AreaScanTime)
                    {
                        // Removals are collected first so AreaDatas is not changed while it is
                        // being enumerated.
                        removes ??= new List<string>(7);
                        removes.Add(kv.Key);
                    }
                }
                if (removes != null)
                {
                    foreach (string guid in removes)
                    {
                        self.Datas.Remove(guid);
                        self.AreaDatas.Remove(guid);
                    }
                }
            }
        }

        /// <summary>
        /// Drops every figure fetched from the zone; Sync2Zone and its dirty set are left as they
        /// are.
        /// </summary>
        public static void ResetZoneData(this FigureComponent self)
        {
            foreach (var guid in self.ZoneDatas)
            {
                self.Datas.Remove(guid);
            }
            self.ZoneDatas.Clear();
        }

        /// <summary>
        /// Drops every figure fetched from an area and also forgets which guids the area subscribed
        /// to, so nothing more is pushed there.
        /// </summary>
        public static void ResetAreaData(this FigureComponent self)
        {
            self.Sync2Area.Clear();
            self.Sync2AreaDirty.Clear();
            foreach (var kv in self.AreaDatas)
            {
                self.Datas.Remove(kv.Key);
            }
            self.AreaDatas.Clear();
        }

        public static void Sync(this FigureComponent self, Player player)
        {
            // Overwrites any cached entry with the live figure of an online player, whether or not
            // it came from the zone or an area.
            self.Datas[player.Guid] = player.Figure.GetDData();
        }

        /// <summary>
        /// Reloads one guid without checking IsValid; only the online-player branch and the Redis
        /// branch exist here, so guids of other servers are not reloaded.
        /// </summary>
        public static async ETTask Refresh(this FigureComponent self, string guid)
        {
            var player = SingleComponent<PlayerComponent>.Instance.Get(guid);
            if (player is not null)
            {
                Sync(self, player);
            }
            else
            {
                // Offline local players are read from Redis and replace the cached entry. If the
                // player came online while Redis was being read, the stored data is not used.
                var figure = await Redis.USER.LoadDDataAsync(RedisConst.GenerateKey(guid, "fi"));
                if (SingleComponent<PlayerComponent>.Instance.Get(guid) is null && figure is not null && figure.Count > 0)
                {
                    self.Datas[guid] = figure;
                }
            }
        }

        /// <summary>
        /// Fills Model and Name of each member from its figure; an empty or null list returns
        /// without loading anything.
        /// </summary>
        public static async ETTask ResolveAsync(this FigureComponent self, IList<RoleModelInfo> members)
        {
            if (members is null || members.Count == 0)
            {
                return;
            }

            await ResolveAsync(self, members, v => v.Guid, (v, figure) =>
            {
                v.Model = figure.QueryInt("ic");
                v.Name = figure.QueryString("n");
            });
        }

        public static async ETTask ResolveAsync(this FigureComponent self, IList<RoleFigureInfo> members)
        {
            if (members is null || members.Count == 0)
            {
                return;
            }

            // Same as above but fills the wider RoleFigureInfo set: icon, district, frame, title,
            // max power and name.
            await ResolveAsync<RoleFigureInfo>(self, members, v => v.Guid, (v, figure) =>
            {
                v.Icon = figure.QueryInt("ic");
                v.Dist = figure.QueryInt("dist");
                v.Frame = figure.QueryInt("hf");
                v.Title = figure.QueryInt("tl");
                v.Power = figure.QueryLong("mpw");
                v.Name = figure.QueryString("n");
            });
        }

        /// <summary>
        /// Single-member form; an empty guid is skipped and a member whose figure cannot be found
        /// keeps its current values.
        /// </summary>
        public static async ETTask ResolveAsync(this FigureComponent self, RoleModelInfo member)
        {
            var guid = member.Guid;
            if (string.IsNullOrEmpty(guid))
            {
                return;
            }

            var figure = await GetAsync(self, guid);
            if (figure is not null)
            {
                member.Model = figure.QueryInt("ic");
                member.Name = figure.QueryString("n");
            }
        }

        public static async ETTask ResolveAsync(this FigureComponent self, RoleFigureInfo member)
        {
            var guid = member.Guid;
            if (string.IsNullOrEmpty(guid))
            {
                return;
            }

            var figure = await GetAsync(self, guid);
            if (figure is not null)
            {
                member.Icon = figure.QueryInt("ic");
                member.Dist = figure.QueryInt("dist");
                member.Frame = figure.QueryInt("hf");
                member.Title = figure.QueryInt("tl");
                member.Power = figure.QueryLong("mpw");
                member.Name = figure.QueryString("n");
            }
        }

        /// <summary>
        /// Loads every selected guid in one pass, then calls resolver for each item whose guid is
        /// non-empty and now cached. source is enumerated twice and selector called twice per item,
        /// so source must be re-enumerable with stable results.
        /// </summary>
        public static async ETTask ResolveAsync<TSource>(this FigureComponent self, IEnumerable<TSource> source, Func<TSource, string> selector, Action<TSource, DData> resolver)
        {
            await AssureLoaded(self, source.Select(selector));
            foreach (var v in source)
            {
                var guid = selector(v);
                if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out DData figure))
                {
                    resolver(v, figure);
                }
            }
        }

        /// <summary>
        /// As the previous overload, with arg handed through to resolver on each call.
        /// </summary>
        public static async ETTask ResolveAsync<TSource, TArg>(this FigureComponent self, IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TSource, DData> resolver, TArg arg)
        {
            await AssureLoaded(self, source.Select(selector));
            foreach (var v in source)
            {
                var guid = selector(v);
                if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out DData figure))
                {
                    resolver(arg, v, figure);
                }
            }
        }

        /// <summary>
        /// As the previous overload, with two extra arguments handed through to resolver.
        /// </summary>
        public static async ETTask ResolveAsync<TSource, TArg, TArg2>(this FigureComponent self, IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver, TArg arg, TArg2 arg2)
        {
            await AssureLoaded(self, source.Select(selector));
            foreach (var v in source)
            {
                var guid = selector(v);
                if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out DData figure))
                {
                    resolver(arg, arg2, v, figure);
                }
            }
        }

        /// <summary>
        /// Guid-list form: resolver gets each guid that has a cached figure after loading; guids
        /// with none are skipped silently.
        /// </summary>
        public static async ETTask ResolveAsync<TArg>(this FigureComponent self, IEnumerable<string> guids, Action<TArg, string, DData> resolver, TArg arg)
        {
            await AssureLoaded(self, guids);
            foreach (var guid in guids)
            {
                if (self.Datas.TryGetValue(guid, out DData figure))
                {
                    resolver(arg, guid, figure);
                }
            }
        }

        public static async ETTask ResolveAsync<TArg, TArg2>(this FigureComponent self, IEnumerable<string> guids, Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2)
        {
            await AssureLoaded(self, guids);
            foreach (var guid in guids)
            {
                if (self.Datas.TryGetValue(guid, out DData figure))
                {
                    resolver(arg, arg2, guid, figure);
                }
            }
        }

        /// <summary>
        /// Hands resolver the name, icon and frame of one figure; nothing is called when no figure
        /// could be loaded.
        /// </summary>
        public static async ETTask ResolveAsync<T>(this FigureComponent self, string guid, T receiver, Action<T, string, int, int> resolver)
        {
            await AssureLoaded(self, guid);
            if (self.Datas.TryGetValue(guid, out DData figure) && figure is not null)
            {
                resolver(receiver, figure.QueryString("n"), figure.QueryInt("ic"), figure.QueryInt("hf"));
            }
        }

        /// <summary>
        /// Returns the cached figure after loading, or null when no source returned one.
        /// </summary>
        public static async ETTask<DData> GetAsync(this FigureComponent self, string guid)
        {
            await AssureLoaded(self, guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure;
            }
            return null;
        }

        /// <summary>
        /// Writes only the guids that resolved into result, so a missing guid is absent from the
        /// reply rather than set to null.
        /// </summary>
        private static async ETTask GetAsync(this FigureComponent self, DData result, IEnumerable<string> guids)
        {
            await AssureLoaded(self, guids);
            foreach (var guid in guids)
            {
                if (self.Datas.TryGetValue(guid, out DData figure))
                {
                    result.Set(guid, figure);
                }
            }
        }

        public static async ETTask<string> GetNameAsync(this FigureComponent self, string guid)
        {
            await AssureLoaded(self, guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryString("n");
            }
            return null;
        }

        public static async ETTask<int> GetLevelAsync(this FigureComponent self, string guid)
        {
            await AssureLoaded(self, guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryInt("lv");
            }
            return 0;
        }

        public static async ETTask<int> GetIconAsync(this FigureComponent self, string guid)
        {
            await AssureLoaded(self, guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryInt("ic");
            }
            // Falls back to this fixed icon when no figure is found, unlike GetIcon, which returns
            // 0.
            return 30001;
        }

        public static async ETTask<int> GetFrameAsync(this FigureComponent self, string guid)
        {
            await AssureLoaded(self, guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryInt("hf");
            }
            // Falls back to this fixed frame when no figure is found, unlike GetFrame, which
            // returns 0.
            return 36001;
        }

        /// <summary>
        /// Reads the cache only: nothing is loaded and IsValid is not checked, so an area figure
        /// past AreaExpiredTime can still be returned until Scan evicts it.
        /// </summary>
        public static DData Get(this FigureComponent self, string guid)
        {
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure;
            }
            return null;
        }

        public static string GetName(this FigureComponent self, string guid)
        {
            return self.Get(guid)?.QueryString("n");
        }

        public static int GetIcon(this FigureComponent self, string guid)
        {
            var figure = self.Get(guid);
            if (figure is not null)
            {
                return figure.QueryInt("ic");
            }
            return 0;
        }

        public static int GetFrame(this FigureComponent self, string guid)
        {
            var figure = self.Get(guid);
            if (figure is not null)
            {
                return figure.QueryInt("hf");
            }
            return 0;
        }

        public static int GetLevel(this FigureComponent self, string guid)
        {
            var figure = self.Get(guid);
            if (figure is not null)
            {
                return figure.QueryInt("lv");
            }
            return 0;
        }

        public static long GetMaxPower(this FigureComponent self, string guid)
        {
            var figure = self.Get(guid);
            if (figure is not null)
            {
                return figure.QueryLong("mpw");
            }
            return 0;
        }

        /// <summary>
        /// Marks only guids a zone or area subscribed to; others need no push because nobody
        /// outside holds them.
        /// </summary>
        public static void SetSyncDirty(this FigureComponent self, string guid)
        {
            if (self.Sync2Zone.Contains(guid))
            {
                self.Sync2ZoneDirty.Add(guid);
            }
            if (self.Sync2Area.Contains(guid))
            {
                self.Sync2AreaDirty.Add(guid);
            }
        }

        /// <summary>
        /// Runs one check per guid in parallel and, unlike AssureLoaded, does not consult IsValid,
        /// so online players are always copied again.
        /// </summary>
        public static async ETTask AssureLocalLoaded(this FigureComponent self, IEnumerable<string> guids)
        {
            using var task = MultiTask.Create();
            foreach (var guid in guids)
            {
                task.Add(self.AssureLocalLoaded(guid));
            }
            await task.Run();
        }

        /// <summary>
        /// Online local players are copied from memory; offline ones wait on the shared Task, which
        /// routes a local guid to Redis.
        /// </summary>
        private static async ETTask AssureLocalLoaded(this FigureComponent self, string guid)
        {
            var player = SingleComponent<PlayerComponent>.Instance.Get(guid);
            if (player is not null)
            {
                Sync(self, player);
            }
            else
            {
                await self.Task.Wait(guid);
            }
        }

        /// <summary>
        /// A figure is valid when cached and either not area-loaded or younger than
        /// AreaExpiredTime; example: loaded at 100, it is valid at 144 and stale at 145.
        /// </summary>
        private static bool IsValid(this FigureComponent self, string guid, long now)
        {
            return self.Datas.ContainsKey(guid) && (!self.AreaDatas.ContainsKey(guid) || now - self.AreaDatas[guid] < AreaExpiredTime);
        }

        /// <summary>
        /// Splits the stale guids by owning app id: local guids are loaded one by one, while
        /// cross-server and other guids are gathered into two batches and all waits run together.
        /// </summary>
        private static async ETTask AssureLoaded(this FigureComponent self, IEnumerable<string> guids)
        {
            using var task = MultiTask.Create();
            List<string> crossGuids = null;
            List<string> otherGuids = null;
            var now = DateMgr.Game.Now;
            var crossServer = App.Config.CrossServer;
            foreach (var guid in guids)
            {
                if (!string.IsNullOrEmpty(guid) && !self.IsValid(guid, now))
                {
                    var appId = RadixHelper.AppId(guid);
                    if (appId == App.AppId)
                    {
                        task.Add(self.AssureLocalLoaded(guid));
                    }
                    else if (crossServer.Contains(appId))
                    {
                        crossGuids ??= new List<string>();
                        crossGuids.Add(guid);
                    }
                    else
                    {
                        otherGuids ??= new List<string>();
                        otherGuids.Add(guid);
                    }
                }
            }
            // The two lists are kept apart because LoadFigures picks the route for a whole batch
            // from its first guid only.
            if (crossGuids is not null)
            {
                task.Add(self.Task.Wait(crossGuids));
            }
            if (otherGuids is not null)
            {
                task.Add(self.Task.Wait(otherGuids));
            }
            await task.Run();
        }

        private static async ETTask AssureLoaded(this FigureComponent self, string guid)
        {
            if (!self.IsValid(guid, DateMgr.Game.Now))
            {
                var player = SingleComponent<PlayerComponent>.Instance.Get(guid);
                if (player is not null)
                {
                    Sync(self, player);
                }
                else
                {
                    await self.Task.Wait(guid);
                }
            }
        }

        private static void LoadFigures(this FigureComponent self, List<string> guids)
        {
            // The first guid decides zone or area for the entire list, so callers must pass a
            // non-empty list whose guids share one route.
            var appId = RadixHelper.AppId(guids[0]);
            if (App.Config.CrossServer.Contains(appId))
            {
                self.LoadFromZoneAsync(guids).Coroutine();
                return;
            }
            self.LoadFromAreaAsync(guids).Coroutine();
        }

        /// <summary>
        /// Routes a single guid by owning app id: this app reads Redis, cross-server apps ask the
        /// zone, any other app asks the area.
        /// </summary>
        private static ETTask LoadFigureAsync(this FigureComponent self, string guid)
        {
            var appId = RadixHelper.AppId(guid);
            if (appId == App.AppId)
            {
                return self.LoadFromRedisAsync(guid);
            }
            else if (App.Config.CrossServer.Contains(appId))
            {
                return self.LoadFromZoneAsync(guid);
            }
            else
            {
                return self.LoadFromAreaAsync(guid);
            }
        }

        private static async ETTask LoadFromRedisAsync(this FigureComponent self, string guid)
        {
            var key = RedisConst.GenerateKey(guid, "fi");
            var figure = await Redis.USER.LoadDDataAsync(key);
            // Does not overwrite an entry that appeared while Redis was being read, such as a live
            // figure copied by Sync.
            if (!self.Datas.ContainsKey(guid) && figure is not null && figure.Count > 0)
            {
                self.Datas[guid] = figure;
            }
        }

        private static async ETTask LoadFromZoneAsync(this FigureComponent self, string guid)
        {
            var result = await Api.Zone.SendDefaultZone(9002, new DData("guid", guid));
            if (ErrType.IsSuccess(result))
            {
                var figure = result.QueryData(guid);
                if (figure is not null && figure.Count > 0)
                {
                    // Recording the guid in ZoneDatas is what lets a dirty message or
                    // ResetZoneData drop it later.
                    self.Datas[guid] = figure;
                    self.ZoneDatas.Add(guid);
                }
            }
        }

        private static async ETTask LoadFromAreaAsync(this FigureComponent self, string guid)
        {
            var result = await Api.Area.SendArea(10004, new DData("guid", guid));
            if (ErrType.IsSuccess(result))
            {
                var figure = result.QueryData(guid);
                if (figure is not null && figure.Count > 0)
                {
                    self.Datas[guid] = figure;
                    // The load time recorded here is what IsValid and Scan compare against.
                    self.AreaDatas[guid] = DateMgr.Game.Now;
                }
            }
        }

        internal static async ETVoid LoadFromZoneAsync(this FigureComponent self, List<string> guids)
        {
            var result = await Api.Zone.SendDefaultZone(9002, new DData("list", guids));
            if (ErrType.IsSuccess(result))
            {
                // Each key of the reply is a guid; non-DData or empty values are skipped.
                foreach (var kv in result)
                {
                    if (kv.Value is DData figure && figure.Count > 0)
                    {
                        self.Datas[kv.Key] = figure;
                        self.ZoneDatas.Add(kv.Key);
                    }
                }
            }
            // Called after the reply whether or not it succeeded, so the batch completes for every
            // guid in the list, including ones the zone did not return.
            self.Task.SetResult(guids);
        }

        internal static async ETVoid LoadFromAreaAsync(this FigureComponent self, List<string> guids)
        {
            var result = await Api.Area.SendArea(10004, new DData("list", guids));
            if (ErrType.IsSuccess(result))
            {
                var now = DateMgr.Game.Now;
                foreach (var kv in result)
                {
                    if (kv.Value is DData figure && figure.Count > 0)
                    {
                        self.Datas[kv.Key] = figure;
                        self.AreaDatas[kv.Key] = now;
                    }
                }
            }
            // As with the zone batch, the list is completed even on failure or partial replies.
            self.Task.SetResult(guids);
        }

        // 跨服调用
        public static async ETTask<DData> CMD_CS2G_LOAD_FIGURES(this FigureComponent self, DData args)
        {
            // Serves a zone request; with "guid" only a found figure is returned and subscribed,
            // while with "list" every requested guid is subscribed, found or not.
            var guid = args.QueryString("guid");
            if (!string.IsNullOrEmpty(guid))
            {
                var result = new DData(1);
                var figure = await self.GetAsync(guid);
                if (figure is not null)
                {
                    result.Set(guid, figure);
                    self.Sync2Zone.Add(guid);
                }
                return result;
            }
            else
            {
                var guids = args.QueryStringList("list");
                if (guids is not null)
                {
                    var result = new DData(guids.Count);
                    await self.GetAsync(result, guids);
                    self.Sync2Zone.UnionWith(guids);
                    return result;
                }
            }
            // A request with neither "guid" nor "list" gets the plain success response and no
            // data.
            return ResponseUtil.Success;
        }

        // 跨服调用
        public static async ETTask MSG_CS2G_LISTEN_FIGURES(this FigureComponent self, DData args)
        {
            // Subscribes the zone to future pushes for these guids without sending any figures
            // now.
            var guids = args.QueryStringList("list");
            if (guids is not null)
            {
                self.Sync2Zone.UnionWith(guids);
            }
        }

        // 跨服调用
        public static async ETTask MSG_CS2G_DIRTY_FIGURES(this FigureComponent self, DData args)
        {
            var guids = args.QueryStringList("list");
            if (guids is not null)
            {
                foreach (var guid in guids)
                {
                    // Only figures fetched from the zone are dropped; local and area entries with
                    // the same guid stay cached.
                    if (self.ZoneDatas.Remove(guid))
                    {
                        self.Datas.Remove(guid);
                    }
                }
            }
        }

        // 战区调用
        public static async ETTask<DData> CMD_AS2G_LOAD_FIGURES(this FigureComponent self, DData args)
        {
            // Same as the zone handler but for an area: found guids join Sync2Area so later
            // changes reach it through Scan.
            var guid = args.QueryString("guid");
            if (!string.IsNullOrEmpty(guid))
            {
                var result = new DData(1);
                var figure = await self.GetAsync(guid);
                if (figure is not null)
                {
                    result.Set(guid, figure);
                    self.Sync2Area.Add(guid);
                }
                return result;
            }
            else
            {
                var guids = args.QueryStringList("list");
                if (guids is not null)
                {
                    var result = new DData(guids.Count);
                    await self.GetAsync(result, guids);
                    self.Sync2Area.UnionWith(guids);
                    return result;
                }
            }
            return ResponseUtil.Success;
        }

        // 战区调用
        public static async ETTask MSG_AS2G_LISTEN_FIGURES(this FigureComponent self, DData args)
        {
            // Subscribes the area to future pushes for these guids without sending any figures
            // now.
            var guids = args.QueryStringList("list");
            if (guids is not null)
            {
                self.Sync2Area.UnionWith(guids);
            }
        }
    }
}
