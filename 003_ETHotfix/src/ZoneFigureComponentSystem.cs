/*
 * Keeps a per-zone cache of player figure data in self.Datas, keyed by guid, and fills it on
 * demand from the game server that owns each guid, found through RadixHelper.AppId. Every reader
 * first calls AssureLoaded, which waits on the shared self.Task. That task was given
 * LoadFigureAsync for one guid, LoadFigures for a batch, and IsLoaded as its check for what is
 * already cached. Loaders also record each cached guid under its dist in self.DistDatas, which
 * ListenDist and ClearDist use to message that server and, for ClearDist, to drop its entries. The
 * resolve and get helpers copy cached fields onto callers' objects or results, and the message
 * handlers serve figure queries and accept pushed figures.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Registered through ObjectSystem so that component creation routes to
    /// ZoneFigureComponentSystem.Awake.
    /// </summary>
    [ObjectSystem]
    public class ZoneFigureComponentAwakeSystem : AwakeSystem<ZoneFigureComponent>
    {
        public override void Awake(ZoneFigureComponent self)
        {
            ZoneFigureComponentSystem.Awake(self);
        }
    }

    /// <summary>
    /// Routes the load callback to ZoneFigureComponentSystem.Load.
    /// </summary>
    [ObjectSystem]
    public class ZoneFigureComponentLoadSystem : LoadSystem<ZoneFigureComponent>
    {
        public override void Load(ZoneFigureComponent self)
        {
            ZoneFigureComponentSystem.Load(self);
        }
    }

    public static partial class ZoneFigureComponentSystem
    {
        /// <summary>
        /// Creates the shared task with the single-guid loader, the batch loader and the cached
        /// check; it must exist before any AssureLoaded call.
        /// </summary>
        public static void Awake(this ZoneFigureComponent self)
        {
            self.Task = ShareTask.Create(self.LoadFigureAsync).SetBatch(self.LoadFigures, self.IsLoaded);
        }

        /// <summary>
        /// Rebinds the same delegates on the existing task instead of creating a new one, so
        /// callers already waiting on it stay attached to the same object.
        /// </summary>
        public static void Load(this ZoneFigureComponent self)
        {
            self.Task.Set(self.LoadFigureAsync).SetBatch(self.LoadFigures, self.IsLoaded);
        }

        #region 解析

        /// <summary>
        /// Batch wait: hands every guid to the task, whose cached check is IsLoaded, where empty
        /// guids count as already loaded.
        /// </summary>
        private static ETTask AssureLoaded(this ZoneFigureComponent self, IEnumerable<string> guids)
        {
            return self.Task.Wait(guids);
        }

        /// <summary>
        /// Fills model and name for each member whose guid resolves; a null or empty list returns
        /// without loading anything.
        /// </summary>
        public static async ETTask ResolveAsync(this ZoneFigureComponent self, IList<RoleModelInfo> members)
        {
            if (members == null || members.Count == 0)
            {
                return;
            }

            await self.ResolveAsync(members, k => k.Guid, (v, figure) =>
            {
                v.Model = figure.QueryInt("ic");
                v.Name = figure.QueryString("n");
            });
        }

        /// <summary>
        /// Works like the model overload but copies icon, dist, frame, title, power and name;
        /// members whose figure is not cached keep their old values.
        /// </summary>
        public static async ETTask ResolveAsync(this ZoneFigureComponent self, IList<RoleFigureInfo> members)
        {
            if (members == null || members.Count == 0)
            {
                return;
            }

            await self.ResolveAsync(members, k => k.Guid, (v, figure) =>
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
        /// An empty guid returns without loading; otherwise the single-guid path is used, and a
        /// missing figure leaves the member unchanged.
        /// </summary>
        public static async ETTask ResolveAsync(this ZoneFigureComponent self, RoleModelInfo member)
        {
            if (string.IsNullOrEmpty(member.Guid))
            {
                return;
            }

            DData figure = await self.GetAsync(member.Guid);
            if (figure != null)
            {
                member.Model = figure.QueryInt("ic");
                member.Name = figure.QueryString("n");
            }
        }

        public static async ETTask ResolveAsync(this ZoneFigureComponent self, RoleFigureInfo member)
        {
            if (string.IsNullOrEmpty(member.Guid))
            {
                return;
            }

            DData figure = await self.GetAsync(member.Guid);
            if (figure != null)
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
        /// Source is enumerated twice, once through Select for the wait and again for the copy, so
        /// it must yield the same items both times; items with an empty guid or no cached figure
        /// are skipped.
        /// </summary>
        public static async ETTask ResolveAsync<TSource>(this ZoneFigureComponent self,
            IEnumerable<TSource> source, Func<TSource, string> selector, Action<TSource, DData> resolver)
        {
            await self.AssureLoaded(source.Select(selector));
            foreach (var item in source)
            {
                string guid = selector(item);
                if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out var figure))
                {
                    resolver(item, figure);
                }
            }
        }

        /// <summary>
        /// Follows the single-selector overload, with arg passed to the resolver ahead of the item
        /// and its figure.
        /// </summary>
        public static async ETTask ResolveAsync<TSource, TArg>(this ZoneFigureComponent self,
            IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TSource, DData> resolver,
            TArg arg)
        {
            await self.AssureLoaded(source.Select(selector));
            foreach (var item in source)
            {
                string guid = selector(item);
                if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out var figure))
                {
                    resolver(arg, item, figure);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern again, with two leading arguments handed through unchanged.
        /// </summary>
        public static async ETTask ResolveAsync<TSource, TArg, TArg2>(this ZoneFigureComponent self,
            IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver,
            TArg arg, TArg2 arg2)
        {
            await self.AssureLoaded(source.Select(selector));
            foreach (var item in source)
            {
                string guid = selector(item);
                if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out var figure))
                {
                    resolver(arg, arg2, item, figure);
                }
            }
        }

        /// <summary>
        /// 解析多个外观
        /// </summary>
        /// <typeparam name="TArg"></typeparam>
        /// <param name="self"></param>
        /// <param name="guids"></param>
        /// <param name="resolver"></param>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static async ETTask ResolveAsync<TArg>(this ZoneFigureComponent self, IEnumerable<string> guids, Action<TArg, string, DData> resolver, TArg arg)
        {
            await self.AssureLoaded(guids);
            foreach (var guid in guids)
            {
                // Guids still missing after the wait, such as ones the owning server did not
                // return, are skipped without any call to the resolver.
                if (self.Datas.TryGetValue(guid, out var figure))
                {
                    resolver(arg, guid, figure);
                }
            }
        }

        /// <summary>
        /// 解析多个外观
        /// </summary>
        /// <typeparam name="TArg"></typeparam>
        /// <typeparam name="TArg2"></typeparam>
        /// <param name="self"></param>
        /// <param name="guids"></param>
        /// <param name="resolver"></param>
        /// <param name="arg"></param>
        /// <param name="arg2"></param>
        /// <returns></returns>
        public static async ETTask ResolveAsync<TArg, TArg2>(this ZoneFigureComponent self, IEnumerable<string> guids,
            Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2)
        {
            await self.AssureLoaded(guids);
            foreach (var guid in guids)
            {
                if (self.Datas.TryGetValue(guid, out var figure))
                {
                    resolver(arg, arg2, guid, figure);
                }
            }
        }

        /// <summary>
        /// Loads one guid and, if a non-null figure is cached, hands the receiver its name, icon
        /// and frame in that order.
        /// </summary>
        public static async ETTask ResolveAsync<T>(this ZoneFigureComponent self, string guid, T receiver,
            Action<T, string, int, int> resolver)
        {
            await self.AssureLoaded(guid);
            if (self.Datas.TryGetValue(guid, out var figure) && figure != null)
            {
                resolver(receiver, figure.QueryString("n"), figure.QueryInt("ic"), figure.QueryInt("hf"));
            }
        }

        #endregion



        #region 操作

        /// <summary>
        /// Returns the cached figure after loading, or null when the owning server had no entry or
        /// replied with an error.
        /// </summary>
        public static async ETTask<DData> GetAsync(this ZoneFigureComponent self, string guid)
        {
            await self.AssureLoaded(guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure;
            }

            return null;
        }

        /// <summary>
        /// Copies each found figure into result under its guid; guids with no figure are left out
        /// rather than set to null.
        /// </summary>
        private static async ETTask GetAsync(this ZoneFigureComponent self, DData result, IEnumerable<string> guids)
        {
            await self.AssureLoaded(guids);
            foreach (string guid in guids)
            {
                if (self.Datas.TryGetValue(guid, out var figure))
                {
                    result.Set(guid, figure);
                }
            }
        }

        public static async ETTask<string> GetNameAsync(this ZoneFigureComponent self, string guid)
        {
            await self.AssureLoaded(guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryString("n");
            }

            return null;
        }

        /// <summary>
        /// Falls back to a fixed default icon id when no figure is cached after loading;
        /// GetFrameAsync does the same for the frame, while GetNameAsync returns null.
        /// </summary>
        public static async ETTask<int> GetIconAsync(this ZoneFigureComponent self, string guid)
        {
            await self.AssureLoaded(guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryInt("ic");
            }

            return 30001;
        }

        public static async ETTask<int> GetFrameAsync(this ZoneFigureComponent self, string guid)
        {
            await self.AssureLoaded(guid);
            if (self.Datas.TryGetValue(guid, out DData figure))
            {
                return figure.QueryInt("hf");
            }

            return 36001;
        }

        #endregion

        #region 加载

        /// <summary>
        /// Single-guid wait that skips the task entirely when the guid is already cached, unlike
        /// the batch version, which always goes through the task.
        /// </summary>
        private static async ETTask AssureLoaded(this ZoneFigureComponent self, string guid)
        {
            if (!self.Datas.ContainsKey(guid))
            {
                await self.Task.Wait(guid);
            }
        }

        /// <summary>
        /// Empty guids count as loaded, so the task's cached check treats them as done.
        /// </summary>
        private static bool IsLoaded(this ZoneFigureComponent self, string guid)
        {
            return string.IsNullOrEmpty(guid) || self.Datas.ContainsKey(guid);
        }

        /// <summary>
        /// Finds the dist config from the app id that RadixHelper.AppId derives from the guid and
        /// requests that one figure. Only a successful reply with a non-empty entry under the guid
        /// is cached and recorded under the dist; otherwise nothing changes.
        /// </summary>
        private static async ETTask LoadFigureAsync(this ZoneFigureComponent self, string guid)
        {
            var crossConfig = App.Config.CrossServer;
            var config = crossConfig.GetDistById(RadixHelper.AppId(guid));
            if (config != null)
            {
                var result = await InnerCommand.Send(config.InnerIPPort, 7013, new DData("guid", guid));
                if (ErrType.IsSuccess(result))
                {
                    var data = result.QueryData(guid);
                    if (data != null && data.Count > 0)
                    {
                        self.Datas[guid] = data;
                        self.Add2Dist(config.DistId, guid);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the batch load without awaiting it; completion reaches the task through
        /// Task.SetResult in LoadFromDistAsync.
        /// </summary>
        private static void LoadFigures(this ZoneFigureComponent self, List<string> guids)
        {
            self.LoadFiguresAsync(guids).Coroutine();
        }

        private static async ETVoid LoadFiguresAsync(this ZoneFigureComponent self, List<string> guids)
        {
            // Groups guids by owning app id so each server gets one request, and all requests run
            // together under MultiTask; for example, five guids owned by two servers give two
            // groups and two concurrent requests.
            IEnumerable<IGrouping<int, string>> groups = guids.GroupBy(v => RadixHelper.AppId(v));

            var crossConfig = App.Config.CrossServer;
            using (MultiTask muti = MultiTask.Create())
            {
                foreach (var group in groups)
                {
                    muti.Add(self.LoadFromDistAsync(crossConfig.GetDistById(group.Key), group));
                }

                await muti.Run();
            }
        }

        /// <summary>
        /// Caches every non-empty figure in the reply under its key and dist. SetResult is reached
        /// whether or not the config exists or the reply succeeds, so the task hears about these
        /// guids on every path.
        /// </summary>
        private static async ETTask LoadFromDistAsync(this ZoneFigureComponent self, GameServerConfig config, IEnumerable<string> guids)
        {
            if (config != null)
            {
                var reuslt = await InnerCommand.Send(config.InnerIPPort, 7013, new DData("list", guids));
                if (ErrType.IsSuccess(reuslt))
                {
                    int dist = config.DistId;
                    foreach (var data in reuslt)
                    {
                        if (data.Value is DData figure && figure.Count > 0)
                        {
                            self.Datas[data.Key] = figure;
                            self.Add2Dist(dist, data.Key);
                        }
                    }
                }
            }

            self.Task.SetResult(guids);
        }

        /// <summary>
        /// Creates the dist's guid set on first use; the HashSet ignores a guid recorded twice.
        /// </summary>
        private static void Add2Dist(this ZoneFigureComponent self, int distId, string guid)
        {
            if (!self.DistDatas.TryGetValue(distId, out var guids))
            {
                guids = new HashSet<string>();
                self.DistDatas[distId] = guids;
            }

            guids.Add(guid);
        }

        /// <summary>
        /// Posts the dist's tracked guids to its server with command 7014 and keeps the cache as it
        /// is; nothing is sent for an unknown dist or one with no tracked guids.
        /// </summary>
        public static void ListenDist(this ZoneFigureComponent self, int distId)
        {
            GameServerConfig config = App.Config.CrossServer.GetDist(distId);
            if (config != null && self.DistDatas.TryGetValue(distId, out var guids))
            {
                InnerCommand.Post(config.InnerIPPort, 7014, new DData("list", guids));
            }
        }

        /// <summary>
        /// Sends the same 7014 post as ListenDist, then evicts those guids from Datas and forgets
        /// the dist, so later reads fetch them from the server again.
        /// </summary>
        public static void ClearDist(this ZoneFigureComponent self, int distId)
        {
            var config = App.Config.CrossServer.GetDist(distId);
            if (config != null && self.DistDatas.TryGetValue(distId, out var guids))
            {
                InnerCommand.Post(config.InnerIPPort, 7014, new DData("list", guids));

                foreach (var guid in guids)
                {
                    self.Datas.Remove(guid);
                }

                self.DistDatas.Remove(distId);
            }
        }

        #endregion

        #region 外观更新

        /// <summary>
        /// 跨服 -- 战区 -- 查询战区缓存的外观数据
        /// </summary>
        /// <param name="self"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_G2CS_QUERY_FIGURES(this ZoneFigureComponent self, DData args)
        {
            // A single guid takes precedence over list, and its entry is set even when the figure
            // is null; with neither present, the plain success response is returned.
            string guid = args.QueryString("guid");
            if (!string.IsNullOrEmpty(guid))
            {
                DData result = new DData(1);
                DData figure = await self.GetAsync(guid);
                result.Set(guid, figure);
                return result;
            }

            var list = args.QueryStringList("list");
            if (list != null)
            {
                DData result = new DData(list.Count);
                await self.GetAsync(result, list);
                return result;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 跨服 -- 战区 -- 同步外观到跨服缓存
        /// </summary>
        /// <param name="self"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask MSG_G2CS_SYNC_FIGURES(this ZoneFigureComponent self, DData args)
        {
            // The dist entry is taken out first so every remaining key is a player guid. Only
            // DData values are cached, but all remaining keys, including skipped ones, are then
            // posted to dists with 7015 along with distId.
            int distId = args.QueryInt("dist");
            args.Remove("dist");
            foreach (var item in args)
            {
                if (item.Value is DData figure)
                {
                    self.Datas[item.Key] = figure;
                }
            }

            // 通知小服更新 -- 减少延迟，可以考虑不通知
            Api.Zone.PostDistsFromZone(7015, new DData("list", args.Keys), distId);
        }
        /// <summary>
        /// Forwards guid and power to the legion war component's dirty-figure handler on its
        /// singleton; this component's own cache is not changed here.
        /// </summary>
        public static async ETTask MSG_G2CS_UPDATE_PVP_POWER(this ZoneFigureComponent self, DData args)
        {
            string guid = args.QueryString("guid");
            long power = args.QueryLong("power");          
            ZoneLegionWarComponentSystem.MSG_CS2G_DIRTY_FIGURES(SingleComponent<ZoneLegionWarComponent>.Instance, guid, power);
        }

        #endregion
    }
}
