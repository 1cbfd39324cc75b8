/*
 * Sorts summon probability rows by draw type into three tables after loading. Each type gets one
 * Common array and one View array, and other prop types get an ordered list of weight arrays.
 * GetWeights picks an entry from that list by summon count, while GetCommonProps and GetViewProps
 * return the per-type arrays. Each getter logs an error and returns null for a type with no data.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Unlike the other categories here, its Config flags omit the 1 &lt;&lt; 31 bit.
    /// </summary>
    [Config(1 << 30 | 1 << 8)]
    public class DrawPropConfigCategory : ACategory<DrawPropConfig>
    {
        private Dictionary<int, List<int[]>> m_Configs;
        private Dictionary<int, int[]> m_CommonConfigs;
        private Dictionary<int, int[]> m_ViewConfigs;
        public static DrawPropConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new Dictionary<int, List<int[]>>();
            m_CommonConfigs = new Dictionary<int, int[]>();
            m_ViewConfigs = new Dictionary<int, int[]>();

            foreach (var config in dict.Values)
            {
                // Common and View rows overwrite by type, so a later row of the same type replaces
                // an earlier one. Other rows append in dict order, and that order is what times
                // indexes.
                var type = (int)config.Type;
                switch (config.PropType)
                {
                    case DrawPropType.Common:
                        m_CommonConfigs[type] = config.Props;
                        break;
                    case DrawPropType.View:
                        m_ViewConfigs[type] = config.Props;
                        break;
                    default:
                        if (!m_Configs.ContainsKey(type))
                        {
                            m_Configs[type] = new List<int[]>();
                        }
                        m_Configs[type].Add(config.Props);
                        break;
                }
            }
        }

        /// <summary>
        /// 获得权重 对应概率
        /// </summary>
        public int[] GetWeights(int drawType, int times)
        {
            if (m_Configs.ContainsKey(drawType))
            {
                var list = m_Configs[drawType];
                // times is 1-based and expected to be at least 1. Counts past the end of the list
                // reuse the last entry: with three arrays and times 5, index 4 is clamped to 2.
                var index = times - 1;
                if (index >= list.Count)
                {
                    index = list.Count - 1;
                }
                return list[index];
            }
            Log.Error($"尝试获取了错误的招募权重：[{(DrawType)drawType}]  第{times}次");
            return null;
        }

        public int[] GetCommonProps(int drawType)
        {
            if (m_CommonConfigs.TryGetValue(drawType, out var result))
            {
                return result;
            }
            Log.Error($"尝试获取了错误的史诗的通用招募权重：[{(DrawType)drawType}]");
            return null;
        }

        /// <summary>
        /// 获得各职业英雄的概率展示
        /// </summary>
        public int[] GetViewProps(int drawType)
        {
            if (m_ViewConfigs.TryGetValue(drawType, out var result))
            {
                return result;
            }
            Log.Error($"尝试获取了错误的展示招募概率：[{(DrawType)drawType}]");
            return null;
        }
        
        public override System.Type ConfigType => typeof(DrawPropConfig);

        public override string ConfigFile => "DrawPropConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
