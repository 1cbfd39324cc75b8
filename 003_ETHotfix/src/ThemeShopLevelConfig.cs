/*
 * Groups shop-level theme rows by their Group value once the category has loaded, and exposes the
 * groups both as a list and by group number. OnInitialized walks every loaded row, creates a
 * ThemeGroupData from the first row seen for each group, and then adds each row to its group,
 * including that first one. EndInit then publishes the category through the static Instance.
 * ThemeShopLevelConfig fills its fields lazily from the row on first property access.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeShopLevelConfigCategory : ThemeConfigCategory
    {
        private List<ThemeGroupData> m_List;
        private Dictionary<int, ThemeGroupData> m_Groups;

        public static ThemeShopLevelConfigCategory Instance;

        /// <summary>
        /// Runs after the base has filled dict. Every value is cast to ThemeShopLevelConfig, so a
        /// row of any other ThemeConfig type here would throw InvalidCastException. Example: rows
        /// in groups 2, 2, 5 give two groups, and the group-2 entry holds both group-2 rows.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, ThemeGroupData>();
            foreach (ThemeConfig config in dict.Values)
            {
                ThemeGroupData group;
                if (!m_Groups.TryGetValue(config.Group, out group))
                {
                    group = ThemeGroupData.Create(config);
                    m_Groups[config.Group] = group;
                }
                group.Add((ThemeShopLevelConfig)config);
            }
            // A snapshot of the groups in the dictionary's enumeration order. GetGroups hands out
            // this same list instance, so changes a caller makes to it are seen by every later
            // caller.
            m_List = m_Groups.Values.ToList();
        }

        public List<ThemeGroupData> GetGroups()
        {
            return m_List;
        }

        public ThemeGroupData GetGroup(int group)
        {
            return ETModel.CollectionHelper.GetValue<int, ThemeGroupData>(m_Groups, group);
        }

        public override System.Type ConfigType
        {
            get { return typeof(ThemeShopLevelConfig); }
        }

        public override string ConfigFile
        {
            get { return "Theme/ThemeShopLevelConfig"; }
        }

        /// <summary>
        /// Instance is assigned only after base.EndInit returns, so it keeps its earlier value
        /// until the base has finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
	
	public class ThemeShopLevelConfig : ThemeConfig
	{
        protected int m_Loops;
        protected int m_No;
        protected int m_Group;
        protected int m_Reset;
        protected int m_Cond;
        protected int m_Cond2;
        protected string m_Icon;
        protected int[] m_CostItems;
        protected int[] m_CostNums;
        protected int m_BonusId1;
        protected int m_BonusNum1;

        public override int Loops
        {
            get { Initialize(); return m_Loops; }
            protected set { m_Loops = value; }
        }

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }

        public override int Group
        {
            get { Initialize(); return m_Group; }
            protected set { m_Group = value; }
        }

        public override int Reset
        {
            get { Initialize(); return m_Reset; }
            protected set { m_Reset = value; }
        }

        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }

        public override int Cond2
        {
            get { Initialize(); return m_Cond2; }
            protected set { m_Cond2 = value; }
        }

        public override string Icon
        {
            get { Initialize(); return m_Icon; }
            protected set { m_Icon = value; }
        }

        public override int[] CostItems
        {
            get { Initialize(); return m_CostItems; }
            protected set { m_CostItems = value; }
        }

        public override int[] CostNums
        {
            get { Initialize(); return m_CostNums; }
            protected set { m_CostNums = value; }
        }

        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }

        public ThemeShopLevelConfig()
        {
            // Marks this row type as carrying bonus data, while the task pool and theme rows below
            // clear the flag.
            m_HasBonus = true;
        }

        /// <summary>
        /// Reads every column once; after m_Initialized is set, calls return false without
        /// re-reading. The protected setters write the fields directly and never call Initialize,
        /// so loading here does not recurse. Each getter above calls Initialize before returning
        /// its field.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Group = QueryInt("Group");
            Reset = QueryInt("Reset");
            Cond = QueryInt("Cond");
            Cond2 = QueryInt("Cond2");
            Icon = QueryString("Icon");
            CostItems = QueryIntArrayS("CostItems");
            CostNums = QueryIntArrayS("CostNums");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            return base.Initialize();
        }
	}
}
