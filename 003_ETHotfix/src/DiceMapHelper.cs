/*
 * Loads each dice map level's layout from JSON text config when awoken, builds a hexagon A* path
 * component per loaded map, and rolls weighted dice that pick a target grid. Awake fills the
 * shared map-info and path dictionaries, sets the static Instance and hooks
 * DiceMapInfoExtension.GetLvInfo to this component; later lookups read those dictionaries.
 * Disposal disposes every path component and clears both dictionaries, after which lookups return
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class DiceMapHelperAwakeSystem : AwakeSystem<DiceMapHelper>
    {
        public override void Awake(DiceMapHelper self)
        {
            self.Awake();
        }
    }
    
    public class DiceMapHelper : Component
    {
        public static DiceMapHelper Instance;
        private Dictionary<int, DiceMapLvInfo> m_MapInfos;
        private Dictionary<int, AStarPathComponent> m_Paths;
        
        public int DiceNumDebug = 0;

        public void Awake()
        {
            Instance = this;
            m_MapInfos = new Dictionary<int, DiceMapLvInfo>();
            m_Paths = new Dictionary<int, AStarPathComponent>();
            var ids = DiceMapLevelConfigCategory.Instance.GetKeys();
            foreach (var id in ids)
            {
                var mapId = DiceMapLvInfo.GetKey(id);
                var path = $"DiceMap/Dice_{mapId}";
                // Levels without a text file are skipped, so GetMapInfo and GetPathComponent
                // return null for them.
                if (ConfigHelper.ExistText(path))
                {
                    var lvInfo = JsonHelper.FromJson<DiceMapLvInfo>(ConfigHelper.GetText(path));
                    m_MapInfos[mapId] = lvInfo;
                    
                    // 寻路节点
                    var astar = ComponentFactory.Create<AStarPathComponent>();
                    astar.InitMap(AStarType.Hexagon);
                    foreach (var node in lvInfo.Nodes.Values)
                    {
                        var v2 = node.Coordinate();
                        var type = AStarNodeType.None;
                        // Every node is added with type None and zero cost, so the layout's config
                        // does not affect walkability here.
                        astar.AddMapNode(v2, type, null, 0);
                    }
                    m_Paths[mapId] = astar;
                }
            }

            DiceMapInfoExtension.GetLvInfo = GetMapInfo;
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            m_MapInfos = null;
            if (m_Paths != null)
            {
                foreach (var astar in m_Paths.Values)
                    astar.Dispose();
                m_Paths = null;
            }
        }

        public DiceMapLvInfo GetMapInfo(int map)
        {
            if (m_MapInfos != null && m_MapInfos.ContainsKey(map))
                return m_MapInfos[map];
            return null;
        }
        
        public AStarPathComponent GetPathComponent(int chapter)
        {
            var key = DiceMapLvInfo.GetKey(chapter);
            if (m_Paths != null && m_Paths.ContainsKey(key))
            {
                // The path component is shared, so any enable filter left by an earlier caller is
                // cleared before handing it out.
                m_Paths[key].SetEnableFunc(null);
                return m_Paths[key];
            }    
            return null;
        }

        // 随机格子，返回值中 path 可能会大于1
        public (int, int, int, bool) GetRandomGrid(Role role, DiceMapLvInfo lvInfo, int index, int mustRoll, DiceMapMysteryType mysteryType = DiceMapMysteryType.None, int num = 6)
        {
            var weights = new List<int>();
            var mysteryWeight = new List<int>();
            var hasMystery = false;
            var pathRoll = 1;
            // 判断奇遇类型 以 path 为单位计算
            if (mysteryType == DiceMapMysteryType.MoreRoll)
                pathRoll = DiceMapRandomEventConfigCategory.Instance.Get(703).SubArgs[0];
            // Each face i from 1 to num moves i*pathRoll grids and wraps past MaxIndex, e.g.
            // MaxIndex 30, index 28, step 4 gives 32 % 30 = 2; a sum exactly equal to MaxIndex is
            // kept, not wrapped to 0.
            for (var i = 1; i <= num; i++)
            {
                var rIndex = 0;
                var path = i * pathRoll;
                // 格子是否循环
                if (path + index > lvInfo.MaxIndex)
                    rIndex = (path + index) % lvInfo.MaxIndex;
                else
                    rIndex = path + index;
                var node = lvInfo.GetNode(rIndex);
                var conf = DiceMapEventConfigCategory.Instance.Get(node.Config);
                var t = conf.Type;
                if (mysteryType == DiceMapMysteryType.ToEvent)
                {
                    var nodeEns = role.DiceMapNodeContainer.GetNode(role.DiceMapInfo.GetMapLevel(), rIndex);
                    // A config type of 99 is resolved to the random event stored on the role's own
                    // node for that grid.
                    if (t == 99)
                        t = nodeEns.RandomEvent;
                    // Normal grid types get weight 0, so the mystery roll can only land on a
                    // non-normal grid.
                    if (CommonConfig.DiceMapNormalType.Contains(t))
                        mysteryWeight.Add(0);
                    else
                    {
                        hasMystery = true;
                        mysteryWeight.Add(conf.Weight);
                    }
                }
                weights.Add(conf.Weight);
            }

            var result = 1;
            var chosePath = false;
            if (weights.Count == 0)
                Log.Error($"随机骰子列表为空，触发了{mysteryType}，请检查地图");
            else
            {
                if (mysteryType == DiceMapMysteryType.ToEvent && hasMystery)
                {
                    // Select returns a list index, so +1 turns it into a face; with ToEvent,
                    // pathRoll is still 1, so the face is also the step count.
                    result = RandomX.I.Select(mysteryWeight) + 1;
                    chosePath = true;
                }
                else
                    result = pathRoll * (RandomX.I.Select(weights) + 1);
            }

            // A forced roll overrides any weighted pick and resets pathRoll so the face equals the
            // steps; the debug value is instead scaled by pathRoll like a normal roll.
            if (mustRoll > 0)
            {
                result = mustRoll;
                pathRoll = 1;
            }
            else if (DiceNumDebug > 0)
            {
                result = pathRoll * DiceNumDebug;
            }

            // Returns the wrapped target index, the steps moved, the face (steps divided by
            // pathRoll) and whether the mystery weights chose the grid.
            return (result + index > lvInfo.MaxIndex ? (result + index) % lvInfo.MaxIndex : index + result, result, result / pathRoll, chosePath);
        }
    }
}
