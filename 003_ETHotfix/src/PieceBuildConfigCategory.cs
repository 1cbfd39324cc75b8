/*
 * Keeps every piece build row with its probability weight and the sum of all weights, and turns
 * them into display groups of percentage chances per unit type. m_Weight and m_Configs are filled
 * together, so index i of one matches index i of the other. GetWeight and GetConfigs hand out
 * these cached lists directly, so callers share them.
 */
using System.Collections.Generic;
using ETHotfix;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class PieceBuildConfigCategory : ACategory<PieceBuildConfig>
    {
        public static PieceBuildConfigCategory Instance;
        private List<int> m_Weight;
        /// <summary>
        /// Sum of every Probability, including rows later skipped for display; each shown
        /// percentage is a share of this sum.
        /// </summary>
        private int m_MaxWeight;
        private List<PieceBuildConfig> m_Configs;
        protected override void OnInitialized()
        {
            m_Weight = new List<int>();
            m_Configs = new List<PieceBuildConfig>();
            m_MaxWeight = 0;
            dict.Foreach(delegate (int key, PieceBuildConfig value)
            {
                m_Weight.Add(value.Probability);
                m_Configs.Add(value);
                m_MaxWeight += value.Probability;
            });
        }

        public List<int> GetWeight()
        {
            return m_Weight;
        }

        public List<PieceBuildConfig>GetConfigs()
        {
            return m_Configs;
        }
        
        public List<PieceBuildGroup> GetGroups()
        {
            List<PieceBuildGroup> groups = new List<PieceBuildGroup>();
            // Six groups are returned in a fixed order. Only those with ids 1, 2 and 3 get
            // entries; the ones with ids 5, 22 and 21 stay empty here.
            PieceBuildGroup group = PieceBuildGroup.Create(5, UnitType.Army);
            PieceBuildGroup group1 = PieceBuildGroup.Create(1, UnitType.Army);
            PieceBuildGroup group2 = PieceBuildGroup.Create(22, UnitType.Armor);
            PieceBuildGroup group3 = PieceBuildGroup.Create(2, UnitType.Armor);
            PieceBuildGroup group4 = PieceBuildGroup.Create(21, UnitType.Turret);
            PieceBuildGroup group5 = PieceBuildGroup.Create(3, UnitType.Turret);

            foreach (var config in m_Configs)
            {
                // Rows with no weight are left out, as are rows whose unit is not found in
                // UnitConfigCategory. Unit types other than the three cases below are ignored.
                if (config.Probability > 0)
                {
                    UnitConfig unit = UnitConfigCategory.Instance.Get(config.UnitId);
                    if (unit != null)
                    {
                        // For example, unit 12 at quality 3 gives 12003; this keeps ids apart only
                        // while quality stays below 1000.
                        int deleId = config.UnitId * 1000 + config.Quality;
                        switch (unit.UnitType)
                        {
                            case UnitType.Army:
                                // A weight of 25 out of a total of 400 shows as "6.250%"; the 1f
                                // factor forces float division.
                                group1.Add(deleId, $"{config.Probability * 1f / m_MaxWeight * 100f:f3}%");
                                break;
                            case UnitType.Armor:
                                group3.Add(deleId, $"{config.Probability * 1f / m_MaxWeight * 100f:f3}%");
                                break;
                            case UnitType.Turret:
                                group5.Add(deleId, $"{config.Probability * 1f / m_MaxWeight * 100f:f3}%");
                                break;
                        }
                    }
                }
            }
            groups.Add(group);
            groups.Add(group1);
            groups.Add(group2);
            groups.Add(group3);
            groups.Add(group4);
            groups.Add(group5);
            return groups;
        }
        public override System.Type ConfigType { get { return typeof(PieceBuildConfig); } }
        public override string ConfigFile { get {return "PieceBuildConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
