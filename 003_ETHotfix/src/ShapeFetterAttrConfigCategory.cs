/*
 * Loads the shape-fetter attribute table and indexes its rows by Group, keeping each group's rows
 * sorted by Level. Lookups by group and level index into that sorted list. GetFetterLevel combines
 * the fetter's shape list from ShapeFetterConfigCategory with a star lookup and picks the level
 * the player's weakest shape qualifies for. Instance is only assigned in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config]
    public class ShapeFetterAttrConfigCategory: ACategory< ShapeFetterAttrConfig >
    {
        /// <summary>
        /// Maps a Group ID to all rows sharing that Group. It is filled once in OnInitialized.
        /// </summary>
        private Dictionary<int, ShapeFetterAttrGroupConfig> m_Groups;
        public static ShapeFetterAttrConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Groups = new Dictionary<int, ShapeFetterAttrGroupConfig>();

            // The first row seen for a group creates its group object, and every later row with
            // that Group is appended to it.
            dict.Foreach(key =>
            {
                var attrCfg = dict[key];
                if (!m_Groups.ContainsKey(attrCfg.Group))
                {
                    var groupCfg = ShapeFetterAttrGroupConfig.Create(attrCfg);
                    m_Groups.Add(attrCfg.Group, groupCfg);
                }
                else
                {
                    m_Groups[attrCfg.Group].AddConfig(attrCfg);
                }
            });
            //排序
            m_Groups.Foreach(key =>
            {
                m_Groups[key].SortConfigs();
            });
        }
        /// <summary>
        /// 获取属性组
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public ShapeFetterAttrGroupConfig GetGroupAttrs(int group)
        {
            if (m_Groups.TryGetValue(group, out var cfgs))
            {
                return cfgs;
            }

            return null;
        }

	    /// <summary>
	    /// Level 1 maps to index 0, which assumes the group's levels run 1..n with no gaps. A level
	    /// outside 1..Count makes the List indexer throw ArgumentOutOfRangeException. An unknown
	    /// group logs an error and returns null.
	    /// </summary>
	    public ShapeFetterAttrConfig GetConfig(int group, int level)
	    {
            var cfgs = GetGroupAttrs(group);
	        if (cfgs == null)
	        {
                Log.Error($"not exist attr group config : {group}-{level}");
	            return null;
	        }
	        return cfgs.Configs[level - 1];
	    }

	    /// <summary>
	    /// The maximum level is the number of rows in the group. It is 0 for an unknown group.
	    /// </summary>
	    public int GetGroupMaxLevel(int group)
	    {
	        if (m_Groups.TryGetValue(group, out var cfgs))
	        {
	            return cfgs.Configs.Count;
	        }
	        return 0;
	    }
        /// <summary>
        /// 获取羁绊等级
        /// </summary>
        /// <returns></returns>
        public int GetFetterLevel(Player player, int data)
        {
            return GetFetterLevel(player.ShapeContainer.Get, data);
        }

        /// <summary>
        /// Takes the lowest star among the fetter's shapes, counting a shape that shapeFunc returns
        /// null for as -1. It then keeps the Level of the last row in sorted order whose Star is at
        /// most that minimum. Example: stars 5 and 3 give 3, and rows with Star 1/3/5 at levels
        /// 1/2/3 give level 2. An empty Shapes array leaves the minimum at int.MaxValue, so the
        /// last row matches.
        /// </summary>
        public int GetFetterLevel(Func<int, ShapeEns> shapeFunc, int data)
        {
            var minStar = int.MaxValue;
            //获取形象星级
            var shapeFetter = ShapeFetterConfigCategory.Instance.Get(data);
            for (int i = 0, len = shapeFetter.Shapes.Length; i < len; i++)
            {
                var star = shapeFunc(shapeFetter.Shapes[i])?.Star ?? -1;
                minStar = Math.Min(star, minStar);
            }
            //遍历配置等级
            var curLevel = 0;
            // The fetter ID passed as data is also used as the attribute group ID.
            foreach (var config in ShapeFetterAttrConfigCategory.Instance.GetGroupAttrs(data).Configs)
            {
                if (minStar >= config.Star)
                {
                    curLevel = config.Level;
                } 
            }
            return curLevel;
        }

        public override Type ConfigType => typeof(ShapeFetterAttrConfig);

        public override string ConfigFile => "Attr/ShapeFetterAttrConfig";

        /// <summary>
        /// Publishes this instance only after the base EndInit has finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
