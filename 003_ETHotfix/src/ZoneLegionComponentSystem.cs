/*
 * Keeps an in-memory cache of legion data, keyed by guid, in self.Datas. ListenDist starts a
 * background load from a configured zone dist, and sync messages push further updates. Both paths
 * merge each entry through UpdateFigure. GetFigure and the Resolve helpers read the cache, and
 * Record sends a message to the dist stored in a cached legion's "dist" field.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneLegionComponentAwakeSystem : AwakeSystem<ZoneLegionComponent>
    {
        public override void Awake(ZoneLegionComponent self)
        {
            self.Awake();
        }
    }

    public static class ZoneLegionComponentSystem
    {
        public static void Awake(this ZoneLegionComponent self)
        {

        }

        /// <summary>
        /// A null or empty guid returns null without touching the cache.
        /// </summary>
        public static DData GetFigure(this ZoneLegionComponent self, string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }

            return self.Datas.GetValue(guid);
        }

        public static void Resolve<T>(this ZoneLegionComponent self, IList<T> source, Func<T, string> selector, Action<T, DData> resolver)
        {
            // The count is read once before the loop, so the resolver should not add or remove
            // items from source.
            for (int i = 0, len = source.Count; i < len; i++)
            {
                var element = source[i];
                var guid = selector(element);
                var figure = self.GetFigure(guid);
                // Elements whose guid has no cached figure are skipped without any error.
                if (figure != null)
                {
                    resolver(element, figure);
                }
            }
        }

        public static void Resolve(this ZoneLegionComponent self, ICollection<string> guids, Action<string, DData> resolver)
        {
            foreach (var guid in guids)
            {
                var figure = self.GetFigure(guid);
                if (figure != null)
                {
                    resolver(guid, figure);
                }
            }
        }

        public static void Record(this ZoneLegionComponent self, string type, string target, params object[] args)
        {
            DData legion;
            // If the target legion is not cached, only an error is logged and nothing is sent.
            if (!self.Datas.TryGetValue(target, out legion))
            {
                Log.Error($"{nameof(Record)}.{type}找不到军团{target}数据");
                return;
            }

            var message = new DData("type", type, "guid", target, "list", args);
            Api.Legion.PostZoneDist(legion.QueryInt("dist"), (ushort)7029, message);
        }

        public static void UpdateFigure(this ZoneLegionComponent self, int distId, string guid, DData data)
        {
            DData figure;
            // For a known guid, the stored object is updated in place with Copy. For a new guid,
            // the given object itself is stored.
            if (self.Datas.TryGetValue(guid, out figure))
            {
                figure.Copy(data);
            }
            else
            {
                // 存储
                self.Datas[guid] = data;
            }
        }

        public static async ETVoid LoadFiguresFromDist(this ZoneLegionComponent self, int distId)
        {
            var got = await Api.Legion.SendZoneDist(distId, (ushort)7018, DData.Empty) as DData;
            if (ErrType.IsSuccess(got))
            {
                // Each key of the reply is used as a guid, and its value as that legion's data.
                foreach (var kv in got)
                {
                    self.UpdateFigure(distId, kv.Key, kv.Value as DData);
                }
            }
        }

        public static void ListenDist(this ZoneLegionComponent self, int distId)
        {
            // Dist ids that are not in the cross-server config are ignored.
            if (App.Config.CrossServer.GetDist(distId) != null)
            {
                // The load runs without being awaited, so ListenDist returns before the cache is
                // filled.
                self.LoadFiguresFromDist(distId).Coroutine();
            }
        }

        // 收到区服的数据后，需要刷新内存数据
        public static async ETTask MSG_G2CS_SYNC_LEGION_FIGURES(this ZoneLegionComponent self, DData args)
        {
            var id = args.QueryInt("dist");
            // "dist" is removed first so that the loop below does not treat it as a guid.
            args.Remove("dist");

            foreach (var kv in args)
            {
                self.UpdateFigure(id, kv.Key, kv.Value as DData);
            }

            await ETTask.CompletedTask;
        }
    }
}
