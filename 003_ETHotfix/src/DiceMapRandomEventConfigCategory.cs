/*
 * Loads the dice map random-event rows and builds a map from cell type to the ids of its rows, so
 * callers can list or count the events of one type. GetEventLevelConfig instead reaches a row
 * directly by computing its id from a node type and a level. Instance is set in EndInit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 骰子格子随机事件配置
    /// </summary>
    [Config(1 << 31 | 1 << 30 | 1 << 8)]
    public class DiceMapRandomEventConfigCategory : ACategory<DiceMapRandomEventConfig>
    {
        /// <summary>
        /// Maps cell type to row ids, in the order dict.Foreach visits rows. Ids, not row objects,
        /// are kept, and they are resolved with Get on each lookup.
        /// </summary>
        private Dictionary<int, List<int>> m_TypeDict;

        public static DiceMapRandomEventConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_TypeDict = new Dictionary<int, List<int>>();
            dict.Foreach(OnForeach);
            
            void OnForeach(int key,DiceMapRandomEventConfig value)
            {
                // Appends to an existing list and returns. Only the first row of a type creates
                // and registers a new list.
                if(m_TypeDict.TryGetValue(value.Type,out var idList))
                {
                    idList.Add(value.Id);
                    return;
                }
                idList = new List<int>();
                idList.Add(value.Id);
                m_TypeDict.Add(value.Type, idList);
            }
        }

        /// <summary>
        /// 通过骰子格子类型得到当中的随机结果
        /// </summary>
        public List<DiceMapRandomEventConfig> GetTypeEventList(int type) 
        {
            // A new list is built on each call, so callers may change it. An unknown type gives an
            // empty list, not null.
            var result = new List<DiceMapRandomEventConfig>();
            if(m_TypeDict.TryGetValue(type,out var idList))
            {
                for (int i = 0; i < idList.Count; i++)
                {
                    result.Add(this.Get(idList[i]));
                }
            }
            return result;
        }

        /// <summary>
        /// 得到这个骰子格子完整的结果有几个，不包含枝叶结果
        /// </summary>
        public int GetTypeEventCount(int type)
        {
            if (m_TypeDict.TryGetValue(type, out var idList))
            {
                return idList.Count;
            }
            return 0;
        } 

        /// <summary>
        /// 得到对应骰子格子类型的对应等级
        /// </summary>
        public DiceMapRandomEventConfig GetEventLevelConfig(DiceMapNodeType type, int level)
        {
            switch (type)
            {
                case DiceMapNodeType.MonsterSite: //守卫怪的数据是以小怪的Id为等级配置的，对应关系就是：小怪物Id * 100 + 数值
                case DiceMapNodeType.EliteMonsterSite:
                case DiceMapNodeType.GuardenSite:
                    // Example: with a type value of 3 and level 5, the id looked up is 3 * 100 + 5
                    // = 305. Levels must stay within 0 to 99, or the ids run into the next type's
                    // range.
                    return Get((int)type * 100 + level);
                // Other node types have no level rows and give null.
                default:
                    return null;
            }
        }

        public override System.Type ConfigType => typeof(DiceMapRandomEventConfig);

        public override string ConfigFile => "DiceMap/DiceMapRandomEventConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
