/*
 * Holds one row of exploration settings and derives from it the yield, the tick interval and
 * whether the row is open at a given chapter and level. Every public getter calls Initialize
 * first, so the protected fields are filled from the table the first time any property is read.
 * The m_Initialized guard makes later reads skip the queries. GetProduct, GetInterval and Enable
 * only read these properties, so they work whichever one is touched first, and ExploreGroup
 * gathers these rows by Group and Chapter.
 */
using ETModel;

namespace ETHotfix
{
    public class ExploreConfig : IConfig
    {
        /// <summary>
        /// Only Initialize writes these backing fields, through the protected setters. The setters
        /// do not call Initialize themselves, so filling the fields never recurses.
        /// </summary>
        protected int m_Group;
        protected int m_Type;
        protected int m_Item;
        protected int[] m_Items;
        protected int[] m_ItemWeights;
        protected int m_Interval;
        protected int m_Num;
        protected bool m_Random;
        protected int m_Chapter;
        protected int m_UnlockChapter;
        protected int m_UnlockLevel;
        protected int m_UnlockTheme;
        protected bool m_Disable;

        public int Group
        {
            get { Initialize(); return m_Group; }
            protected set { m_Group = value; }
        }

        public int Type
        {
            get { Initialize(); return m_Type; }
            protected set { m_Type = value; }
        }

        public int Item
        {
            get { Initialize(); return m_Item; }
            protected set { m_Item = value; }
        }

        public int[] Items
        {
            get { Initialize(); return m_Items; }
            protected set { m_Items = value; }
        }

        public int[] ItemWeights
        {
            get { Initialize(); return m_ItemWeights; }
            protected set { m_ItemWeights = value; }
        }

        public int Interval
        {
            get { Initialize(); return m_Interval; }
            protected set { m_Interval = value; }
        }

        public int Num
        {
            get { Initialize(); return m_Num; }
            protected set { m_Num = value; }
        }

        public bool Random
        {
            get { Initialize(); return m_Random; }
            protected set { m_Random = value; }
        }

        public int Chapter
        {
            get { Initialize(); return m_Chapter; }
            protected set { m_Chapter = value; }
        }

        public int UnlockChapter
        {
            get { Initialize(); return m_UnlockChapter; }
            protected set { m_UnlockChapter = value; }
        }

        public int UnlockLevel
        {
            get { Initialize(); return m_UnlockLevel; }
            protected set { m_UnlockLevel = value; }
        }

        public int UnlockTheme
        {
            get { Initialize(); return m_UnlockTheme; }
            protected set { m_UnlockTheme = value; }
        }

        public bool Disable
        {
            get { Initialize(); return m_Disable; }
            protected set { m_Disable = value; }
        }

        /// <summary>
        /// Returns Num unless Type is 1, 2 or 3. For those types LevelHelper computes gold,
        /// experience or unit experience from chapter and level, and Num is ignored: Type 2 returns
        /// GetExploreExp(chapter, level) whatever Num holds.
        /// </summary>
        public int GetProduct(int chapter, int level)
        {
            int num = Num;
            switch (Type)
            {
                case 1:
                    num = SingleComponent<LevelHelper>.Instance.GetExploreGold(chapter, level);
                    break;
                case 2:
                    num = SingleComponent<LevelHelper>.Instance.GetExploreExp(chapter, level);
                    break;
                case 3:
                    num = SingleComponent<LevelHelper>.Instance.GetExploreUnitExp(chapter, level);
                    break;
            }
            return num;
        }

        /// <summary>
        /// With additional false, the raw Interval is returned. Otherwise the role adjusts Interval
        /// through GetProfit using the speed attribute name for Type, and a Type with no speed
        /// attribute falls back to the raw Interval.
        /// </summary>
        public int GetInterval(Role role, bool additional = true)
        {
            if (!additional)
            {
                return Interval;
            }
            string speedAttrib = ExploreItemType.GetSpeedAttrib(Type);
            if (speedAttrib != null)
            {
                return role.GetProfit(Interval, false, speedAttrib);
            }
            return Interval;
        }

        /// <summary>
        /// A disabled row is never enabled. The level threshold applies only inside UnlockChapter:
        /// with UnlockChapter 3 and UnlockLevel 5, chapter 3 level 4 is refused, chapter 3 level 5
        /// and chapter 4 level 1 pass, and chapter 2 is refused at any level.
        /// </summary>
        public bool Enable(int chapter, int level)
        {
            if (Disable)
            {
                return false;
            }
            if (chapter < UnlockChapter)
            {
                return false;
            }
            if (level < UnlockLevel && chapter == UnlockChapter)
            {
                return false;
            }
            return true;
        }

        public ExploreConfig()
        {
            // Clears the base bonus flag. FeatureCardConfig sets the same flag to true and tests
            // it in BuildBonus.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Returns false without querying once the row is initialized, which keeps the
            // Initialize call in every getter cheap.
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            Type = QueryInt("Type");
            Item = QueryInt("Item");
            Items = QueryIntArrayS("Items");
            ItemWeights = QueryIntArrayS("ItemWeights");
            Interval = QueryInt("Interval");
            Num = QueryInt("Num");
            Random = QueryBoolean("Random");
            Chapter = QueryInt("Chapter");
            UnlockChapter = QueryInt("UnlockChapter");
            UnlockLevel = QueryInt("UnlockLevel");
            UnlockTheme = QueryInt("UnlockTheme");
            Disable = QueryBoolean("Disable");
            return base.Initialize();
        }
    }
}
