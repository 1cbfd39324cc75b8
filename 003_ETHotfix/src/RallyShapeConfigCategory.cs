/*
 * Loads rally shape rows from Theme/RallyShapeConfig and indexes them by Group, then by No, so a
 * shape is found by group and number. Lookups for a group with no rows fall back to group 0, which
 * makes group 0 the default set. EndInit publishes the category as Instance. Each RallyShapeConfig
 * field is queried once, on its first read through Initialize.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) AppType.AllServer | (int) AppType.Robot)]
    public class RallyShapeConfigCategory : ACategory<RallyShapeConfig>
    {
        /// <summary>
        /// Maps each group to a map from No to row. It is built in OnInitialized from every row in
        /// dict.
        /// </summary>
        private Dictionary<int, Dictionary<int, RallyShapeConfig>> m_Groups;
        public static RallyShapeConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, Dictionary<int, RallyShapeConfig>>();
            foreach (var config in dict.Values)
            {
                m_Groups.Add(config.Group, config.No, config);
            }
        }

        public RallyShapeConfig GetConfig(int group, int no)
        {
            // Resolves the group first, including the group 0 fallback, then picks the row by No.
            return GetConfigs(group).GetValue(no);
        }

        public Dictionary<int, RallyShapeConfig> GetConfigs(int group)
        {
            // Example: if group 7 has no rows, the group 0 map is returned, so GetConfig(7, 2)
            // reads group 0's No 2.
            if (!m_Groups.TryGetValue(group, out var configs))
            {
                configs = m_Groups.GetValue(0);
            }

            return configs;
        }
        public override Type ConfigType { get { return typeof(RallyShapeConfig); } }
        public override string ConfigFile { get { return "Theme/RallyShapeConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class RallyShapeConfig : IConfig
    {
        protected int m_Group;
        protected int m_No;
        protected int m_Shape;
        protected int m_Hero;
        protected string m_Slogan;
        public int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }
        public int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }
        public int Shape
        {
            get
            {
                Initialize();
                return m_Shape;
            }
            protected set
            {
                m_Shape = value;
            }
        }
        public int Hero
        {
            get
            {
                Initialize();
                return m_Hero;
            }
            protected set
            {
                m_Hero = value;
            }
        }
        public string Slogan
        {
            get
            {
                Initialize();
                return m_Slogan;
            }
            protected set
            {
                m_Slogan = value;
            }
        }
        /// <summary>
        /// Clears the inherited m_HasBonus flag, as the other row types here do.
        /// </summary>
        public RallyShapeConfig()
        {
            m_HasBonus = false;
        }
        public override bool Initialize()
        {
            // Only the first call queries the five columns; later calls return false.
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            No = QueryInt("No");
            Shape = QueryInt("Shape");
            Hero = QueryInt("Hero");
            Slogan = QueryString("Slogan");
            return base.Initialize();
        }
    }
}
