/*
 * Holds per-node reward lists for the weekly boss, grouped by Group and gated by a minimum Step.
 * DailyBossTargetRewardConfigCategory finds, within one group, the row with the highest Step the
 * player has reached. Each DailyBossTargetRewardConfig turns its RewardN columns into BonusInfo
 * lists, one per ThemeBossFills entry, so a node index from the damage thresholds selects a list
 * through GetBonus. The RewardN properties expose the same columns as raw int arrays, filled
 * lazily by Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

/// <summary>
/// <para>周活动boss节点奖励</para>
/// <para>1.每个节点一个配置</para>
/// <para>2.没有达到最低阶段是不可以领奖的</para>
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// 周活动boss节点奖励配置
    /// </summary>
    [Config(1073742080)]
    public class DailyBossTargetRewardConfigCategory : ACategory<DailyBossTargetRewardConfig>
    {
        #region 单例和初始化

        public static DailyBossTargetRewardConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        #endregion

        #region 通用接口

        /// <summary>
        /// 根据节点获取最大可领奖配置
        /// </summary>
        public DailyBossTargetRewardConfig GetConfig(int configId, int step)
        {
            // Rows of other groups return false and are never taken. Within the group, config
            // keeps the last visited row whose Step is at most step, and a row with a larger Step
            // returns true. Example: with Steps 1, 3, 5 and step 4, the Step-3 row is returned. A
            // step below the group's lowest Step, or an unknown configId, gives null, so no reward
            // can be claimed.
            DailyBossTargetRewardConfig config = null;
            dict.Foreach((key, value) => {
                if (value.Group != configId)
                {
                    return false;
                }
                if (step < value.Step)
                {
                    return true;
                }
                config = value;
                return false;
            });
            return config;
        }

        #endregion

        #region IConfigCategory
        public override Type ConfigType
        {
            get { return typeof(DailyBossTargetRewardConfig); }
        }

        public override string ConfigFile
        {
            get { return "DailyBossTargetRewardConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        #endregion
    }

    /// <summary>
    /// 周活动boss节点奖励配置
    /// </summary>
    public class DailyBossTargetRewardConfig : IConfig
    {
        public List<List<BonusInfo>> BonusInfosList { get; private set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            BonusInfosList = new List<List<BonusInfo>>();
            // Column names run Reward1, Reward2 and onward up to the ThemeBossFills length, so
            // list index i comes from column Reward{i+1}.
            for (int i = 0, size = CommonConfig.ThemeBossFills.Length; i < size; i++)
            {
                int[] rewards = QueryIntArrayS($"Reward{i + 1}");
                var list = new List<BonusInfo>();
                // Entries are read as pairs and passed to BonusInfo.Build; a trailing unpaired
                // value is dropped. Example: [a, b, c, d, e] yields two bonuses and ignores e.
                for (int j = 0; j < rewards.Length; j += 2)
                {
                    if (j == rewards.Length - 1)  //忽略不成对的数据
                    {
                        break;
                    }
                    list.Add(BonusInfo.Build(rewards[j], rewards[j + 1]));
                }
                BonusInfosList.Add(list);
            }
        }

        public List<BonusInfo> GetBonus(int index)
        {
            // Gives null for a negative index, an index past the end, or a call before
            // OnInitialized has built the list; this covers the -1 "no reward" index from
            // GetBonusIndex.
            if (BonusInfosList == null || index < 0 || BonusInfosList.Count <= index)
            {
                return null;
            }
            return BonusInfosList[index];
        }

        /// <summary>
        /// Group must equal the configId passed to the category's GetConfig; Step is the lowest
        /// node count at which this row applies.
        /// </summary>
        public int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set { m_Group = value; }
        }
        public int Step
        {
            get
            {
                Initialize();
                return m_Step;
            }
            protected set { m_Step = value; }
        }
        /// <summary>
        /// Reward1 to Reward11 hold the raw columns; BonusInfosList is built from the same column
        /// names by querying them again.
        /// </summary>
        public int[] Reward1
        {
            get
            {
                Initialize();
                return m_Reward1;
            }
            protected set { m_Reward1 = value; }
        }
        public int[] Reward2
        {
            get
            {
                Initialize();
                return m_Reward2;
            }
            protected set { m_Reward2 = value; }
        }
        public int[] Reward3
        {
            get
            {
                Initialize();
                return m_Reward3;
            }
            protected set { m_Reward3 = value; }
        }
        public int[] Reward4
        {
            get
            {
                Initialize();
                return m_Reward4;
            }
            protected set { m_Reward4 = value; }
        }
        public int[] Reward5
        {
            get
            {
                Initialize();
                return m_Reward5;
            }
            protected set { m_Reward5 = value; }
        }
        public int[] Reward6
        {
            get
            {
                Initialize();
                return m_Reward6;
            }
            protected set { m_Reward6 = value; }
        }
        public int[] Reward7
        {
            get
            {
                Initialize();
                return m_Reward7;
            }
            protected set { m_Reward7 = value; }
        }
        public int[] Reward8
        {
            get
            {
                Initialize();
                return m_Reward8;
            }
            protected set { m_Reward8 = value; }
        }
        public int[] Reward9
        {
            get
            {
                Initialize();
                return m_Reward9;
            }
            protected set { m_Reward9 = value; }
        }
        public int[] Reward10
        {
            get
            {
                Initialize();
                return m_Reward10;
            }
            protected set { m_Reward10 = value; }
        }
        public int[] Reward11
        {
            get
            {
                Initialize();
                return m_Reward11;
            }
            protected set { m_Reward11 = value; }
        }
        protected int m_Group, m_Step;
        protected int[] m_Reward1, m_Reward2, m_Reward3, m_Reward4, m_Reward5, m_Reward6, m_Reward7, m_Reward8, m_Reward9, m_Reward10, m_Reward11;

        public DailyBossTargetRewardConfig() { m_HasBonus = false; }

        #region IConfig

        /// <summary>
        /// Reads every column on first access only; later calls return false.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            Step = QueryInt("Step");
            Reward1 = QueryIntArrayS("Reward1");
            Reward2 = QueryIntArrayS("Reward2");
            Reward3 = QueryIntArrayS("Reward3");
            Reward4 = QueryIntArrayS("Reward4");
            Reward5 = QueryIntArrayS("Reward5");
            Reward6 = QueryIntArrayS("Reward6");
            Reward7 = QueryIntArrayS("Reward7");
            Reward8 = QueryIntArrayS("Reward8");
            Reward9 = QueryIntArrayS("Reward9");
            Reward10 = QueryIntArrayS("Reward10");
            Reward11 = QueryIntArrayS("Reward11");
            return base.Initialize();
        }

        #endregion
    }
}
