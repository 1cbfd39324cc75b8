/*
 * Describes one collectible set. The three named item columns, attribute array, skill, skill
 * quality, level cap and sort value are loaded lazily through Initialize like the other config
 * rows. OnInitialized separately builds Collections by scanning numbered ItemID columns.
 * CollectionGroupConfigCategory reads Collections and Skill from these rows to index sets by
 * member and by skill.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CollectionGroupConfig : IConfig
    {
        protected int m_ItemID1;
        protected int m_ItemID2;
        protected int m_ItemID3;
        protected int[] m_BaseAttr;
        protected int m_Skill;
        protected int m_SkillQuality;
        protected int m_MaxLevel;
        protected int m_SortValue;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Probes ItemID1, ItemID2 and so on in order, stopping at the first key the row lacks,
            // so a gap ends the scan and later numbers are never read. Positive ids are appended,
            // while an id of 0 or less logs an error and is skipped. Example: ItemID1 = 5001,
            // ItemID2 = 0, ItemID3 = 5003 and no ItemID4 gives Collections = [5001, 5003] with one
            // error logged.
            int maxNum = 0;
            string key = "ItemID";
            while (true)
            {
                ++maxNum;
                string realKey = $"{key}{maxNum}";
                if (!DB.ContainsKey(realKey))
                {
                    break;
                }

                //添加收藏品Id
                int id = DB.QueryInt(realKey, 0);
                if (id <= 0)
                {
                    Log.Error($"【{Id}】收藏品套装物品ID必须大于0：{DB}");
                }
                else
                {
                    Collections.Add(id);
                }
            }
        }


        /// <summary>
        /// Filled by OnInitialized in column order. The category's GetCollections hands out this
        /// same list instance, so a caller that modifies it changes the set for every other reader.
        /// </summary>
        public List<int> Collections = new List<int>();


        /// <summary>
        /// ItemID1 to ItemID3 expose the first three columns individually; a set with more members
        /// is fully listed only in Collections.
        /// </summary>
        public int ItemID1
        {
            get
            {
                Initialize();
                return m_ItemID1;
            }
            protected set
            {
                m_ItemID1 = value;
            }
        }

        public int ItemID2
        {
            get
            {
                Initialize();
                return m_ItemID2;
            }
            protected set
            {
                m_ItemID2 = value;
            }
        }

        public int ItemID3
        {
            get
            {
                Initialize();
                return m_ItemID3;
            }
            protected set
            {
                m_ItemID3 = value;
            }
        }

        public int[] BaseAttr
        {
            get
            {
                Initialize();
                return m_BaseAttr;
            }
            protected set
            {
                m_BaseAttr = value;
            }
        }

        public int Skill
        {
            get
            {
                Initialize();
                return m_Skill;
            }
            protected set
            {
                m_Skill = value;
            }
        }

        public int SkillQuality
        {
            get
            {
                Initialize();
                return m_SkillQuality;
            }
            protected set
            {
                m_SkillQuality = value;
            }
        }

        public int MaxLevel
        {
            get
            {
                Initialize();
                return m_MaxLevel;
            }
            protected set
            {
                m_MaxLevel = value;
            }
        }

        public int SortValue
        {
            get
            {
                Initialize();
                return m_SortValue;
            }
            protected set
            {
                m_SortValue = value;
            }
        }

        public CollectionGroupConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            ItemID1 = this.QueryInt("ItemID1");
            ItemID2 = this.QueryInt("ItemID2");
            ItemID3 = this.QueryInt("ItemID3");
            BaseAttr = this.QueryIntArrayS("BaseAttr");
            Skill = this.QueryInt("Skill");
            SkillQuality = this.QueryInt("SkillQuality");
            MaxLevel = this.QueryInt("MaxLevel");
            SortValue = this.QueryInt("SortValue");

            return base.Initialize();
        }
    }
}
