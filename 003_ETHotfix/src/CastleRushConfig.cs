/*
 * Loads the CastleRush rows, each carrying a Group, a Weight and one bonus id and amount, and
 * indexes them by Group. GetGroup gives back a group's rows and falls back to group 0 when the
 * group asked for is unknown. Bonus handling is on for every row.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;
using System;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CastleRushConfigCategory : ACategory<CastleRushConfig>
    {
        private Dictionary<int, List<CastleRushConfig>> m_Groups;

        public static CastleRushConfigCategory Instance;

        /// <summary>
        /// m_Groups is rebuilt from scratch after the base initialization, using every entry in
        /// dict with the row's Group as the key.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, List<CastleRushConfig>>();
            foreach (var config in dict)
            {
                m_Groups.Add(config.Value.Group, config.Value);
            }
        }

        public List<CastleRushConfig> GetGroup(int group = 0)
        {
            // When the group is not present, the rows stored under group 0 are returned. Calling
            // with no argument asks for group 0 directly.
            if (m_Groups.TryGetValue(group, out var configs)) return configs;
            return m_Groups.GetValue(0);
        }

        public override Type ConfigType { get { return typeof (CastleRushConfig); } }

        public override string ConfigFile { get { return "Theme/CastleRushConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastleRushConfig : IConfig
    {
        protected Int32 m_Group;

        protected Int32 m_Weight;

        protected Int32 m_BonusId1;

        protected Int32 m_BonusNum1;

        public Int32 Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }

        public Int32 Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }

        public Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        /// <summary>
        /// Setting m_HasBonus to true makes the base bonus processing apply to these rows.
        /// </summary>
        public CastleRushConfig()
        {
            m_HasBonus = true;
        }


        /// <summary>
        /// Group, Weight and the bonus pair are read once, on the first property access.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Group = QueryInt("Group");
            Weight = QueryInt("Weight");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");

            return base.Initialize();
        }
    }
}
