/*
 * Loads the activity type table from Activity/ActivitiesConfig. Once its rows are in, it builds
 * lookup indexes over them: gift type to row id, item to row id, the set of ids whose rows have a
 * charge item, and the rows flagged NeedTip. The query methods read only these indexes or the base
 * Get. EndInit publishes the category through the static Instance after base initialization.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
	/// 活动类型表
	/// </summary>
	[ETModel.Config(-1073741568)]
    public class ActivitiesConfigCategory : ETModel.ACategory<ActivitiesConfig>
    {
        /// <summary>
        /// Keys come from both GiftType and every GiftTypes entry, and Dictionary.Add throws
        /// ArgumentException on a repeat, so each gift type may appear only once in the whole
        /// table.
        /// </summary>
        private Dictionary<string, int> m_Gift2ID;
        private HashSet<int> m_UpgradeSet;
        /// <summary>
        /// The same rule holds for positive Item values; a repeated item makes OnInitialized throw.
        /// </summary>
        private Dictionary<int, int> m_Item2ID;
        private List<ActivitiesConfig> m_NeedTipList;

        public static ActivitiesConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Item2ID = new Dictionary<int, int>();
            m_Gift2ID = new Dictionary<string, int>();
            m_UpgradeSet = new HashSet<int>();
            m_NeedTipList = new List<ActivitiesConfig>();

            foreach (var kv in this.dict)
            {
                int id = kv.Key;
                string gift = kv.Value.GiftType;
                if (!string.IsNullOrEmpty(gift))
                {
                    m_Gift2ID.Add(gift, id);
                }

                if (kv.Value.Item > 0)
                {
                    m_Item2ID.Add(kv.Value.Item, id);
                }

                string[] giftTypes = kv.Value.GiftTypes;
                if (giftTypes != null)
                {
                    foreach (string type in giftTypes)
                    {
                        m_Gift2ID.Add(type, id);
                    }
                }

                if (!string.IsNullOrEmpty(kv.Value.ChargeItem))
                {
                    m_UpgradeSet.Add(id);
                }

                if (kv.Value.NeedTip)
                {
                    m_NeedTipList.Add(kv.Value);
                }
            }
        }

        /// <summary>
        /// Returns 0 for an unknown gift type; a null argument makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public int GetIDByGiftType(string gift)
        {
            if (!m_Gift2ID.TryGetValue(gift, out var id))
            {
                return 0;
            }

            return id;
        }

        public string GetGiftType(int id)
        {
            ActivitiesConfig config = Get(id);
            return config?.GiftType;
        }

        public bool CanUpgrade(int id)
        {
            return m_UpgradeSet.Contains(id);
        }

        public IEnumerable<string> GetGiftTypes()
        {
            return m_Gift2ID.Keys;
        }

        public bool ContainsItem(int classId)
        {
            return m_Item2ID.ContainsKey(classId);
        }

        public int GetIDByItem(int classId)
        {
            return ETModel.CollectionHelper.GetValue(m_Item2ID, classId);
        }

        /// <summary>
        /// Returns the first NeedTip row, in dictionary order, whose condition fits the new pass
        /// level. CondType 2 fits when CondValue is at least newPassLevel. CondType 8 converts
        /// CondValue through GetPreLevelCount and fits when that count lies between newPassLevel
        /// and newPassLevel + totalCheckLevel, so with 10 and 3 a count from 10 to 13 fits. Other
        /// CondType values never match, and with no match the result is null.
        /// </summary>
        public ActivitiesConfig GetTipConfig(int newPassLevel, int totalCheckLevel = 0)
        {
            foreach (var config in m_NeedTipList)
            {
                switch (config.CondType)
                {
                    case 2:
                        if (config.CondValue >= newPassLevel)
                        {
                            return config;
                        }

                        break;
                    case 8:
                        int prisonNo = ETModel.SingleComponent<LevelHelper>.Instance.GetPreLevelCount(config.CondValue);
                        if (prisonNo < newPassLevel || prisonNo - newPassLevel > totalCheckLevel)
                        {
                            // continue here moves the foreach on to the next row.
                            continue;
                        }

                        return config;
                }
            }

            return null;
        }

        /// <summary>
        /// An unknown id counts as true, the same as a row that has NoUnlockPop set.
        /// </summary>
        public bool NoUnlockPop(int id)
        {
            var activityConfig = Get(id);
            return activityConfig == null || activityConfig.NoUnlockPop;
        }

        public override System.Type ConfigType => typeof(ActivitiesConfig);

        public override string ConfigFile => "Activity/ActivitiesConfig";

        /// <summary>
        /// Instance is assigned only after base.EndInit, so it stays unset until loading has
        /// finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
