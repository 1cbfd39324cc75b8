/*
 * Collects the ShapeFetterAttrConfig rows of one group. SortConfigs orders them by Level so that
 * list position can stand in for level.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 属性组配置
    /// </summary>
    public class ShapeFetterAttrGroupConfig
    {
        public List<ShapeFetterAttrConfig> Configs;

        public static ShapeFetterAttrGroupConfig Create(ShapeFetterAttrConfig cfg)
        {
            var config = new ShapeFetterAttrGroupConfig(){ Configs = new List<ShapeFetterAttrConfig>()};
            config.AddConfig(cfg);
            return config;
        }

        public void AddConfig(ShapeFetterAttrConfig cfg)
        {
            Configs.Add(cfg);
        }

        public void SortConfigs()
        {
            // GetScore packs only Level into the sort key, so rows are ordered by level alone.
            SortHelper.SortQ(Configs, GetScore, true);
        }
        /// <summary>
        /// 获取属性(等级)
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public List<AttrInfo> GetAttr(int level)
        {
            // Converts a 1-based level to an index, and clamps zero or negative levels to the
            // first row. Example: level 3 gives index 2, and level 0 gives index 0. A level above
            // Count makes the indexer throw.
            level = level > 0 ? (level - 1) : 0;
            return Configs[level].GetAttrs();
        }

        private ulong GetScore(ShapeFetterAttrConfig cfg)
        {
            ulong finalScore = 0;
            SortHelper.SetSortValueBits(ref finalScore, 0, 10, cfg.Level);
            return finalScore;
        }
    }
}
