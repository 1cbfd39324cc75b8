/*
 * Builds lookup tables over box config rows: rows enabled for the current channel are grouped by
 * Type into BoxGroupConfig objects. Those groups are also indexed by chip id, collected into a
 * sorted gold-roll list, and, for Title or Annral groups, indexed by the class id of the group's
 * first row. OnInitialized fills every table after calling base.OnInitialized, and EndInit
 * publishes the instance through the static Instance field. Validate cross-checks box-type items
 * and random-limit ids, and logs problems instead of throwing. The query methods only read the
 * built tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [ETModel.Config(ConfigLocation.Server)]
    public class BoxConfigCategory : ETModel.ACategory<BoxConfig>
    {
        private Dictionary<int, BoxGroupConfig> m_Groups = new Dictionary<int, BoxGroupConfig>(); // 宝箱类型表，Key是Type
        /// <summary>
        /// Maps chip id to group, filled only for groups whose ChipId is above zero; Add throws if
        /// two groups share a chip id.
        /// </summary>
        private Dictionary<int, BoxGroupConfig> m_Chips = new Dictionary<int, BoxGroupConfig>();
        public List<BoxGroupConfig> GolinBoxList { get; private set; } // 金币宝箱列表
        /// <summary>
        /// Maps a first-row class id to the ids of Title or Annral groups.
        /// </summary>
        private Dictionary<int, List<int>> m_TimeBoxs;
        public static BoxConfigCategory Instance;
        protected override void OnInitialized()
        {
            GolinBoxList = new List<BoxGroupConfig>();
            m_TimeBoxs = new Dictionary<int, List<int>>();
            base.OnInitialized();
            string channel = ((GameChannel)VER.Channel).ToString();
            foreach (BoxConfig item in dict.Values)
            {
                // An empty ChannelEnable array enables the row for every channel; otherwise the
                // current channel name must be listed.
                if (item.ChannelEnable.Length == 0 || item.ChannelEnable.Contains(channel))
                {
                    // The first row of each Type creates the group, so ChipId and gold-roll
                    // membership are decided by that row alone.
                    if (!m_Groups.TryGetValue(item.Type, out var groupConfig))
                    {
                        groupConfig = BoxGroupConfig.Create(item);
                        m_Groups.Add(item.Type, groupConfig);
                        if (groupConfig.ChipId > 0) { m_Chips.Add(groupConfig.ChipId, groupConfig); }
                        if (item.BoxType == BoxType.GoldRollBox) { GolinBoxList.Add(groupConfig); }
                    }
                    groupConfig.Add(item);
                    if (groupConfig.BoxType.Is(BoxType.Title) || groupConfig.BoxType.Is(BoxType.Annral))
                    {
                        // Time boxes are indexed by the class id of their first row. This runs
                        // once per row, so the group id is appended only if not already present.
                        var boxItem = groupConfig.GetItems()[0];
                        if (!m_TimeBoxs.ContainsKey(boxItem.ClassId)) { m_TimeBoxs.Add(boxItem.ClassId, new List<int>()); }
                        if (!m_TimeBoxs[boxItem.ClassId].Contains(groupConfig.Id)) { m_TimeBoxs[boxItem.ClassId].Add(groupConfig.Id); }
                    }
                }
            }
            // Orders the gold box list by a key that SortHelper builds from each group's
            // SortValue.
            SortHelper.SortQ(GolinBoxList, (config) => { ulong value = 0; SortHelper.SetSortValueBits(ref value, 0, 10, config.SortValue, false); return value; }, true);
        }

        public override void Validate()
        {
            // Each item typed as Box must have a box group whose id equals the item id, and the
            // item's ChildType must equal that group's BoxType.
            foreach (ItemConfig item in ItemConfigCategory.Instance.Values)
            {
                if (item.ItemType.Is(ItemType.Box))
                {
                    var box = GetConfig(item.Id);
                    if (null == box)
                    {
                        ETModel.Log.Error($"*** 道具{item.Id}为{ItemType.Box}类型，但未在{ConfigFile}配置数据，请检查配置是否正确 ***");
                    }
                    else if (item.ChildType != (int)box.BoxType)
                    {
                        ETModel.Log.Error($"（{item.Id}） 子类型为 （{(BoxType)item.ChildType}） ，但{ConfigFile}为 （{box.BoxType}）");
                    }
                }
            }

            // Collects the record ids already seen: a row with nonzero RandomLimit needs a
            // nonzero, unique RandomRecordId, so a second row using id 5 logs an error.
            List<int> list = new List<int>();
            foreach (var box in dict.Values)
            {
                if (box.RandomLimit != 0)
                {
                    if (list.Contains(box.RandomRecordId) || box.RandomRecordId == 0)
                    {
                        ETModel.Log.Error($"*** 宝箱{box.Type} 随机限制id重复:{box.RandomRecordId}，请检查配置是否正确 ***");
                    }
                    else
                    {
                        list.Add(box.RandomRecordId);
                    }
                }
            }
        }

        public BoxGroupConfig GetConfig(int type)
        {
            return m_Groups.GetValue(type);
        }
        public BoxConfig GetConfig(int type, int classId)
        {
            // Returns null when the type has no group.
            if (!m_Groups.TryGetValue(type, out var group)) { return null; }
            return group.GetCustom(classId);
        }
        public BoxGroupConfig GetConfigByChip(int chipId)
        {
            return m_Chips.GetValue(chipId);
        }
        public Dictionary<int, BoxGroupConfig> GetChipConfigs()
        {
            // Returns the live dictionary, so a caller that changes it changes later lookups.
            return m_Chips;
        }
        public Dictionary<int, BoxGroupConfig> GetConfigs()
        {
            return m_Groups;
        }
        public bool Exists(int type)
        {
            return m_Groups.ContainsKey(type);
        }
        /// <summary>
        /// Yields the group's rows, rate type and total weight, or (null, 0, 0) for an unknown
        /// type.
        /// </summary>
        public (List<BoxConfig>, int, int) GetBoxBonus(int type)
        {
            if (m_Groups.TryGetValue(type, out BoxGroupConfig result))
            {
                return (result.GetItems(), result.RateType, result.AllWeight);
            }
            else
            {
                return (null, 0, 0);
            }
        }
        public int GetBoxBonuNum(int type, int classId)
        {
            var itmes = GetBoxBonus(type).Item1;
            if (itmes != null)
            {
                // Takes the first row with the class id; a missing type or class gives 0.
                BoxConfig boxConfig = itmes.Find((BoxConfig a) => { return a.ClassId == classId; });
                if (boxConfig != null)
                {
                    return boxConfig.Amount;
                }
            }
            return 0;
        }
        public List<int> GetTimeBoxsByType(int itemId)
        {
            // An unknown key gets a new empty list that is not stored; a known key returns the
            // stored list itself.
            if (m_TimeBoxs.ContainsKey(itemId)) { return m_TimeBoxs[itemId]; }
            else return new List<int>();
        }
        public bool IsOptional(int type)
        {
            if (!m_Groups.ContainsKey(type))
            {
                return false;
            }
            // Uses exact BoxType equality, unlike the Is checks in OnInitialized.
            switch (m_Groups[type].BoxType)
            {
                case BoxType.OptionalBox:
                case BoxType.OptionalLimitBox:
                case BoxType.TimeBox:
                    return true;
            }
            return false;
        }
        public bool IsObtainAll(int type)
        {
            if (!m_Groups.ContainsKey(type))
            {
                return false;
            }
            if (m_Groups[type].BoxType == BoxType.ObtainAllBox)
            {
                return true;
            }
            return false;
        }

        public override Type ConfigType => typeof(BoxConfig);

        public override string ConfigFile => "BoxConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Instance is set only after base.EndInit returns.
            Instance = this;
        }
    }
}
