/*
 * Loads every secret-map level file at startup and keeps one shared instance. For each level it
 * stores the parsed layout, an A* grid built from the nodes, and lists of nodes grouped by config
 * id. It also hooks GetMapInfo into SecretMapInfoExtension. The getters look these up by the key
 * built from chapter and map, and they return null for unknown levels or after disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [ObjectSystem]
    public class SecretMapHelperAwakeSystem : AwakeSystem<SecretMapHelper>
    {
        public override void Awake(SecretMapHelper self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// 秘境实用工具
    /// </summary>
    public class SecretMapHelper : Component
    {
        /// <summary>
        /// Awake sets this to the newest instance.
        /// </summary>
        public static SecretMapHelper Instance;

        /// <summary>
        /// Each of these three tables is keyed by SecretMapLvInfo.GetKey(chapter, map).
        /// </summary>
        private Dictionary<int, SecretMapLvInfo> m_MapInfos; //整个表的配置信息
        private Dictionary<int, AStarPathComponent> m_Paths;
        /// <summary>
        /// For each level, this maps a config id to the nodes whose config is that id or leads to
        /// it through the NextId chain.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<int>>> m_Groups; //地图组
        private List<Vector2Int> m_NearList;

        public void Awake()
        {
            Instance = this;
            m_MapInfos = new Dictionary<int, SecretMapLvInfo>();
            m_Paths = new Dictionary<int, AStarPathComponent>();
            m_Groups = new Dictionary<int, Dictionary<int, List<int>>>();
            m_NearList = new List<Vector2Int> { new Vector2Int(0, 1), new Vector2Int(0, -1), new Vector2Int(1, 1), new Vector2Int(1, 0),new Vector2Int(-1,0),new Vector2Int(-1,1)};
            // The second prefix searches chapters 1001 and up, alongside chapters 1 and up.
            List<int> prefix = new List<int> { 0,1000};
            for (int i = 0; i < prefix.Count; i++)
            {
                int chapter = 1;
                while (true)
                {
                    bool isExist = false;
                    int map = 1;
                    while (true)
                    {
                        int key = SecretMapLvInfo.GetKey(chapter + prefix[i], map);
                        string path = $"SecretMap/{key}";
                        // A missing file is skipped until the map number passes 20, so gaps are
                        // tolerated. Example: with maps 1 and 2 present, maps 3 to 21 are probed
                        // and the loop stops at 21. A present map keeps the search going, so map
                        // 22 is tried after a present map 21.
                        if (!ConfigHelper.ExistText(path, ".txt"))
                        {
                            if (map > 20)
                                break;
                            map++;
                            continue;
                        }
                        isExist = true;
                        SecretMapLvInfo mapInfo = JsonHelper.FromJson<SecretMapLvInfo>(ConfigHelper.GetText(path, ".txt"));

                        m_MapInfos[key] = mapInfo;
                        m_Groups[key] = new Dictionary<int, List<int>>();
                        AStarPathComponent component = ComponentFactory.Create<AStarPathComponent>();
                        component.InitMap(AStarType.None);
                        foreach (var item in mapInfo.Nodes.Values)
                        {
                            Vector2Int pos = item.Coordinate();
                            // Type 1 nodes become obstacles and every other type is walkable.
                            if (item.Type == 1)
                                component.AddMapNode(pos, AStarNodeType.Obstacle);
                            else
                            {
                                component.AddMapNode(pos, AStarNodeType.None);
                            }
                            if (item.Config > 0)
                            {
                                RecordGroup(key, item.Node(), item.Config);
                            }
                        }
                        m_Paths[key] = component;
                        map++;
                    }
                    // Empty chapters up to 20 are skipped, and the first empty chapter above 20
                    // ends the search for this prefix.
                    if (!isExist && chapter > 20)
                        break;
                    chapter++;
                }
            }

            // This is assigned only after all levels are loaded, so lookups through the extension
            // see the full table.
            SecretMapInfoExtension.GetLvInfo = GetMapInfo;
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            m_MapInfos = null;
            if (m_Paths != null)
            {
                foreach (var item in m_Paths.Values)
                {
                    item.Dispose();
                }
                m_Paths = null;
            }
        }

        /// <summary>
        /// On the first call a node is recorded only if its config is a group. After that it
        /// follows NextId, adding the node to the list of every config along the chain, whether or
        /// not those configs are groups.
        /// </summary>
        private void RecordGroup(int key,int node, int configId,bool isFirst=true)
        {
            SecretMapConfig config = SecretMapConfigCategory.Instance.Get(configId);
            if (config == null)
                return;
            if (isFirst && !config.IsGroup)
            {
                return;
            }
            if (!m_Groups[key].ContainsKey(configId))
            {
                m_Groups[key][configId] = new List<int>();
            }
            m_Groups[key][configId].Add(node);
            if (config.NextId > 0)
            {
                RecordGroup(key,node, config.NextId, false);
            }
        }

        public SecretMapLvInfo GetMapInfo(int chapter, int map)
        {
            int key = SecretMapLvInfo.GetKey(chapter, map);
            if (m_MapInfos != null && m_MapInfos.ContainsKey(key))
            {
                return m_MapInfos[key];
            }
            return null;
        }

        public AStarPathComponent GetPathComponent(int chapter, int map)
        {
            int key = SecretMapLvInfo.GetKey(chapter, map);
            if (m_Paths != null && m_Paths.ContainsKey(key))
            {
                // All callers get the same instance, and the enable function is cleared on each
                // call so no filter from an earlier caller carries over.
                m_Paths[key].SetEnableFunc(null);
                return m_Paths[key];
            }
            return null;
        }

        public List<int> GetGroup(int chapter, int map, int config)
        {
            int key = SecretMapLvInfo.GetKey(chapter, map);
            if (m_Groups != null && m_Groups.ContainsKey(key) && m_Groups[key].ContainsKey( config))
            {
                // This returns the stored list itself, so any change a caller makes alters the
                // group for later callers.
                return m_Groups[key][config];
            }
            return null;
        }
    }
}
