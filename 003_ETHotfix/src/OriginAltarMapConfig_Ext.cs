using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    // <configCategory>
    [ETModel.Config(ETModel.ConfigType.YaMl)]
    public class OriginAltarMapConfigCategory : IntGroupConfigCategory
    {
        /// <summary>
        /// Maps are built lazily from row tables and cached per map id.
        /// </summary>
        public static OriginAltarMapConfigCategory Instance;

        private Dictionary<int, OriginAltarMapInfo> m_MapInfo = new Dictionary<int, OriginAltarMapInfo>();
        /// <summary>
        /// Columns X_0 to X_29 are probed per row.
        /// </summary>
        private static int s_MaxCell = 30;

        /// <summary>
        /// Returns null when the map has no rows; such maps are not cached, so each call reloads
        /// and logs again.
        /// </summary>
        public OriginAltarMapInfo GetMapInfo(int map)
        {
            if (m_MapInfo.TryGetValue(map, out var info))
            {
                return info;
            }

            TryLoadMapInfo(map);
            if (m_MapInfo.TryGetValue(map, out var info_2))
            {
                return info_2;
            }

            return null;
        }

        /// <summary>
        /// Packed key is map*10000 + x*100 + y, e.g. 30512 is map 3, x 5, y 12; x and y must stay
        /// below 100.
        /// </summary>
        public int GetMapNodeType(int key)
        {
            return GetMapNodeType(key/10000, new Vector2Int(key/100%100,key%100));
        }

        public int GetMapNodeType(int map, int x, int y)
        {
            return GetMapNodeType(map, new Vector2Int(x, y));
        }

        /// <summary>
        /// Returns 0 for an unknown map or an empty cell.
        /// </summary>
        public int GetMapNodeType(int map, Vector2Int coordinate)
        {
            var info = GetMapInfo(map);
            if (info == null)
            {
                return 0;
            }

            var nodeInfo = info.GetNode(coordinate);
            if (nodeInfo == null)
            {
                return 0;
            }

            return nodeInfo.Type;
        }

        /// <summary>
        /// Map m uses rows m*100+1 to m*100+30 for tile types and the row 30 ids later for
        /// environment, e.g. map 7 reads 701 to 730 and 731 to 760.
        /// </summary>
        private void TryLoadMapInfo(int map)
        {
            if (m_MapInfo.ContainsKey(map))
            {
                return;
            }

            var info = new OriginAltarMapInfo();
            info.Init();
            info.Map = map;
            for (int id = map * 100 + 1; id <= map * 100 + 30; id++)
            {
                IntGroupConfig data = Get(id);
                // A missing environment row is read as all zero environment.
                IntGroupConfig data_s = Get(id + 30);
                if (data==null)
                {
                    continue;
                }
                
                for (int x = 0; x < s_MaxCell; x++)
                {
                    var t = data.QueryInt(GetCellKey(x));
                    var s = data_s != null ? data_s.QueryInt(GetCellKey(x)) : 0;
                    if (t==0 && s==0)
                    {
                        continue;
                    }

                    // The node type is the map id and the cell value joined as digits, not added:
                    // map 7 with 5 gives 75, with 12 gives 712.
                    var _t = t != 0 ? int.Parse($"{map}{t}") : 0;
                    // An unknown type is logged but the node is still stored.
                    if (t != 0 && CheckNodeType(_t) == false)
                    {
                        ETModel.Log.Error($"Map tile type is error : 【{map}-{t}-{GetCellKey(x)}】");
                    }
                
                    OriginAltarMapNodeInfo node = new OriginAltarMapNodeInfo();
                    node.X = x;
                    // The row id's last two digits give y, so y runs 1 to 30.
                    node.Y = data.Id % 100;
                    node.Type = _t;
                    node.Environment = s;
                    info.SetNode(node.Coordinate(), node);
                }
            }

            // An empty map is logged and left uncached.
            if (info.Nodes.Count == 0)
            {
                ETModel.Log.Error($"Map info is empty : {map}");
                return;
            }
            
            m_MapInfo.Add(map, info);
        }

        private string GetCellKey(int x)
        {
            return $"X_{x}";
        }

        private bool CheckNodeType(int type)
        {
            var config = OriginAltarNodeConfigCategory.Instance.Get(type);
            return config != null;
        }

        /// <summary>
        /// Returns the key of the first node with this type in dictionary order, or 0 if none.
        /// </summary>
        public int GetMapNodeKey(int map, int type)
        {
            var info = GetMapInfo(map);
            if (info == null)
            {
                return 0;
            }

            foreach (var node in info.Nodes.Values)
            {
                if (node.Type == type)
                {
                    return OriginAltarMapInfo.GetNodeKey(map, node.Coordinate());
                }
            }

            return 0;
        }
        
        /// <summary>
        /// Returns the first node whose node config is marked Begin, or 0 when there is none or the
        /// map is missing.
        /// </summary>
        public int GetBeginMapNodeKey(int map)
        {
            var info = GetMapInfo(map);
            if (info == null)
            {
                return 0;
            }

            foreach (var node in info.Nodes.Values)
            {
                var config = OriginAltarNodeConfigCategory.Instance.Get(node.Type);
                if (config != null && config.Begin)
                {
                    return OriginAltarMapInfo.GetNodeKey(map, node.Coordinate());
                }
            }

            return 0;
        }
        
        public override Type ConfigType => typeof(OriginAltarMapConfig);

        public override string ConfigFile => "OriginAltar/OriginAltarMapConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    // </configCategory>

    // <configItem>
    public class OriginAltarMapConfig : IntGroupConfig
    {
		protected int m_Group;
		protected int m_X_0;
		protected int m_X_1;
		protected int m_X_2;
		protected int m_X_3;
		protected int m_X_4;
		protected int m_X_5;
		protected int m_X_6;
		protected int m_X_7;
		protected int m_X_8;
		protected int m_X_9;
		protected int m_X_10;
		protected int m_X_11;
		protected int m_X_12;
		protected int m_X_13;
		protected int m_X_14;
		protected int m_X_15;
		protected int m_X_16;
		protected int m_X_17;
		protected int m_X_18;
		protected int m_X_19;
		protected int m_X_20;

		// 默认
		public override int Group { get { Initialize(); return m_Group; } protected set => m_Group = value; }

		// 最左端为X坐标0，右端为X坐标20 
		public int X_0 { get { Initialize(); return m_X_0; } protected set => m_X_0 = value; }

		public int X_1 { get { Initialize(); return m_X_1; } protected set => m_X_1 = value; }

		public int X_2 { get { Initialize(); return m_X_2; } protected set => m_X_2 = value; }

		public int X_3 { get { Initialize(); return m_X_3; } protected set => m_X_3 = value; }

		public int X_4 { get { Initialize(); return m_X_4; } protected set => m_X_4 = value; }

		public int X_5 { get { Initialize(); return m_X_5; } protected set => m_X_5 = value; }

		public int X_6 { get { Initialize(); return m_X_6; } protected set => m_X_6 = value; }

		public int X_7 { get { Initialize(); return m_X_7; } protected set => m_X_7 = value; }

		public int X_8 { get { Initialize(); return m_X_8; } protected set => m_X_8 = value; }

		public int X_9 { get { Initialize(); return m_X_9; } protected set => m_X_9 = value; }

		public int X_10 { get { Initialize(); return m_X_10; } protected set => m_X_10 = value; }

		public int X_11 { get { Initialize(); return m_X_11; } protected set => m_X_11 = value; }

		public int X_12 { get { Initialize(); return m_X_12; } protected set => m_X_12 = value; }

		public int X_13 { get { Initialize(); return m_X_13; } protected set => m_X_13 = value; }

		public int X_14 { get { Initialize(); return m_X_14; } protected set => m_X_14 = value; }

		public int X_15 { get { Initialize(); return m_X_15; } protected set => m_X_15 = value; }

		public int X_16 { get { Initialize(); return m_X_16; } protected set => m_X_16 = value; }

		public int X_17 { get { Initialize(); return m_X_17; } protected set => m_X_17 = value; }

		public int X_18 { get { Initialize(); return m_X_18; } protected set => m_X_18 = value; }

		public int X_19 { get { Initialize(); return m_X_19; } protected set => m_X_19 = value; }

		public int X_20 { get { Initialize(); return m_X_20; } protected set => m_X_20 = value; }


        public OriginAltarMapConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized) return false;
            Group = QueryInt("Group");
			X_0 = QueryInt("X_0");
			X_1 = QueryInt("X_1");
			X_2 = QueryInt("X_2");
			X_3 = QueryInt("X_3");
			X_4 = QueryInt("X_4");
			X_5 = QueryInt("X_5");
			X_6 = QueryInt("X_6");
			X_7 = QueryInt("X_7");
			X_8 = QueryInt("X_8");
			X_9 = QueryInt("X_9");
			X_10 = QueryInt("X_10");
			X_11 = QueryInt("X_11");
			X_12 = QueryInt("X_12");
			X_13 = QueryInt("X_13");
			X_14 = QueryInt("X_14");
			X_15 = QueryInt("X_15");
			X_16 = QueryInt("X_16");
			X_17 = QueryInt("X_17");
			X_18 = QueryInt("X_18");
			X_19 = QueryInt("X_19");
			X_20 = QueryInt("X_20");
			return base.Initialize();
        }
    }
    // </configItem>

    #region Generate Code
    #region Code Writer Parameters
    /*
      <parametersCode>
        $namespace: ETHotfix
        $usings: 
        $configParentClass: ETModel.IConfig
        
        $configCategoryParentClass: IntGroupConfigCategory
        $configCategoryAttributes: [ETModel.Config(ETModel.ConfigType.YaMl)]
        $configCategoryItems: 
        $configCategoryCustomConstructor: ()
        $configCategoryAfterEndInit: 
        $configCategoryOnInitialized: 
        $configCategoryBeforeInit: %
        
        $configClassItemAttributes: 
        $configClassBeforeInitialize: base.Initialize();
        $configClassItems: \n                \/\/ 默认\n                public override int Group { get; protected set; }\n\n                // 最左端为X坐标0，右端为X坐标20 \n                public int X_0 { get; protected set; }\n\n                public int X_1 { get; protected set; }\n\n                public int X_2 { get; protected set; }\n\n                public int X_3 { get; protected set; }\n\n                public int X_4 { get; protected set; }\n\n                public int X_5 { get; protected set; }\n\n                public int X_6 { get; protected set; }\n\n                public int X_7 { get; protected set; }\n\n                public int X_8 { get; protected set; }\n\n                public int X_9 { get; protected set; }\n\n                public int X_10 { get; protected set; }\n\n                public int X_11 { get; protected set; }\n\n                public int X_12 { get; protected set; }\n\n                public int X_13 { get; protected set; }\n\n                public int X_14 { get; protected set; }\n\n                public int X_15 { get; protected set; }\n\n                public int X_16 { get; protected set; }\n\n                public int X_17 { get; protected set; }\n\n                public int X_18 { get; protected set; }\n\n                public int X_19 { get; protected set; }\n\n                public int X_20 { get; protected set; }\n
        $configClassCustomConstructor: ()
        $configClassAfterInitialize: \n        
        $configClassOutFileOnly: false    
      </parametersCode>
    */
    #endregion
    #endregion
}
