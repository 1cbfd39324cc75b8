/*
 * Gathers all rows of one box type: Create copies box-level settings from the first row, then Add
 * appends every row and keeps the summed weight and the list of first-item row ids current. Only
 * groups whose first row has zero weight keep a class-id lookup for GetCustom.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class BoxGroupConfig
    {
        private List<BoxConfig> m_Datas = new List<BoxConfig>();
        private Dictionary<int, BoxConfig> m_Customs;

        public int Id { get; private set; }
        public BoxType BoxType { get; private set; }
        public int ChipId { get; private set; }
        public int ChipNum { get; private set; }
        public int Count { get; private set; }
        public int SortValue { get; private set; }
        public int RateType { get; private set; }
        public int AllWeight { get; private set; }
        public bool Disable { get; private set; }
        public List<int> FirstItems { get; private set; } // 必中道具列表
        public int UnlockKind { get; private set; }

        /// <summary>
        /// Create does not add config to the group; the caller must follow with Add, as
        /// BoxConfigCategory does.
        /// </summary>
        public static BoxGroupConfig Create(BoxConfig config)
        {
            BoxGroupConfig item = new BoxGroupConfig();
            item.Id = config.Type;
            item.BoxType = config.BoxType;
            item.ChipId = config.ChipId;
            item.ChipNum = config.ChipNum;
            item.Count = config.Count;
            item.SortValue = config.SortValue;
            item.RateType = config.RateType;
            item.AllWeight = 0;
            item.Disable = config.Disable;
            item.UnlockKind = config.UnlockKind;
            item.FirstItems = new List<int>();
            // A zero weight on the first row turns on the class-id lookup; every row then needs a
            // distinct ClassId, since Dictionary.Add throws on a repeat.
            if (config.Weight == 0) { item.m_Customs = new Dictionary<int, BoxConfig>(); }
            return item;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<BoxConfig> GetItems() => m_Datas;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BoxConfig GetFirst() => m_Datas[0];

        public void Add(BoxConfig config)
        {
            m_Datas.Add(config);
            // For example, weights 30, 50 and 20 give AllWeight 100.
            AllWeight += config.Weight;
            if (null != m_Customs) { m_Customs.Add(config.ClassId, config); }
            if (config.FirstItem) { FirstItems.Add(config.Id); }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BoxConfig GetCustom(int classId)
        {
            // Null when the group keeps no lookup.
            return m_Customs?.GetValue(classId);
        }
    }
}
