/*
 * Builds per-map grids of stele map node types from grouped config rows, loading each map on first
 * request and caching it. Each row in a map's group supplies one Y coordinate and up to s_MaxCell
 * cells read from keys "X_0" upward, and every nonzero cell value must exist in the node config
 * category. Lookups by packed key, by x and y, or by vector all resolve through this cache and
 * return 0 when the map or node is absent.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 碑文图地图坐标点类型
    /// </summary>
    [Config(-1073741568)]
    public class CollectionSteleMapConfigCategory : IntGroupConfigCategory
    {
        /// <summary>
        /// 配置的最大宽度
        /// </summary>
        private static int s_MaxCell = 40;

        public static CollectionSteleMapConfigCategory Instance;

        /// <summary>
        /// 地图数据
        /// </summary>
        private Dictionary<int, CollectionMapInfo> m_MapInfo = new Dictionary<int, CollectionMapInfo>();

        /// <summary>
        /// Loads on demand. Returns null when loading aborted on a bad
        /// tile type.
        /// </summary>
        public CollectionMapInfo GetMapInfo(int map)
        {
            if (m_MapInfo.TryGetValue(map, out var info))
            {
                return info;
            }

            // A load aborted on a bad type caches nothing, so the next lookup yields null and the
            // load is retried on every later call.
            TryLoadMapInfo(map);
            m_MapInfo.TryGetValue(map, out info);
            return info;
        }

        public int GetMapNodeType(int key)
        {
            // The key packs map * 10000 + x * 100 + y; for example, 30512 gives map 3, x 5, y 12.
            return GetMapNodeType(key / 10000, new UnityEngine.Vector2Int(key / 100 % 100, key % 100));
        }

        public int GetMapNodeType(int map, int x, int y)
        {
            return GetMapNodeType(map, new UnityEngine.Vector2Int(x, y));
        }

        public int GetMapNodeType(int map, UnityEngine.Vector2Int coordinate)
        {
            var mapInfo = GetMapInfo(map);
            if (mapInfo == null)
            {
                return 0;
            }
            var info = mapInfo.GetNode(coordinate);
            if (info == null)
            {
                return 0;
            }
            return info.Type;
        }

        private void TryLoadMapInfo(int map)
        {
            if (m_MapInfo.ContainsKey(map))
            {
                return;
            }

            var info = new CollectionMapInfo();
            info.Init();

            info.Map = map;

            var modelGroup = GetGroup(map);

            foreach (var model in modelGroup.Configs)
            {
                // Columns at or beyond s_MaxCell are never read.
                for (int i = 0; i < s_MaxCell; ++i)
                {
                    int type = model.QueryInt(GetCellKey(i));
                    if (type != 0)
                    {
                        if (!CheckNodeType(type))
                        {
                            Log.Error($"Map tile type is error : 【{model.Id}-{GetCellKey(i)}】");
                            // Nodes already set are discarded along with info, leaving the map
                            // uncached.
                            return;
                        }

                        var nodeInfo = new CollectionMapNodeInfo();
                        nodeInfo.X = i;
                        // The last two digits of the row id give the row; for example, id 1207
                        // yields Y 7.
                        nodeInfo.Y = model.Id % 100;
                        nodeInfo.Type = type;

                        info.SetNode(nodeInfo.Coordinate(), nodeInfo);
                    }
                }
            }

            // Reached only when every cell passes, so the cache holds only fully loaded maps.
            m_MapInfo.Add(map, info);
        }

        private string GetCellKey(int x)
        {
            return "X_" + x;
        }

        private bool CheckNodeType(int type)
        {
            // The node category's Instance must already be set before any map loads, and a null
            // entry marks the type invalid.
            var modelType = CollectionSteleNodeConfigCategory.Instance.Get(type);
            return modelType != null;
        }

        public override Type ConfigType => typeof(CollectionSteleMapConfig);

        public override string ConfigFile => "Collection/CollectionSteleMapConfig";

        public override void EndInit()
        {
            base.EndInit();

            // Instance is published only after the base initialization has finished.
            Instance = this;
        }
    }
}
