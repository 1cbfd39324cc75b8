/*
 * Keeps every TrialRewardConfig row in a list and picks one row for a chapter number. GetConfig
 * scans that list from the end, so the result depends on the order in which dict enumerated the
 * rows. TrialRewardConfig is a lazily read row of reward amounts for the ordinary, elite and boss
 * tiers.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using ETModel;
    
    /// <summary>
    /// A类配置表：Hotfix层，玩法配置：数据集合索引
    ///
    /// TrialRewardConfigCategory m_Configs配置列表
    /// </summary>
    [ConfigAttribute(-1073741568)]
    public class TrialRewardConfigCategory: ACategory<TrialRewardConfig>
    {
        /// <summary>
        /// Rows are in dict enumeration order, and GetConfig relies on that order.
        /// </summary>
        private List<TrialRewardConfig> m_Configs;
        
        /// <summary>
        /// Set in EndInit after the base step has run.
        /// </summary>
        public static TrialRewardConfigCategory Instance;

        /// <summary>
        /// 生成配置信息
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // 一个键一个值
            this.m_Configs = new List<TrialRewardConfig>();
            // Iterates the keys and looks each row up in dict.
            this.dict.Foreach((key) => {
                m_Configs.Add(dict[key]);
            });
        }

        // 从后往前查找第一个Id不大于chapter的配置
        public TrialRewardConfig GetConfig(long chapter)
        {
            // Returns the first row from the end whose Id is not above chapter. Example: with Ids
            // 1, 5, 10 in that order and chapter 7, the scan passes 10 and returns the row with Id
            // 5.
            for (int i = m_Configs.Count - 1; i >= 0; i--)
            {
                if (chapter >= m_Configs[i].Id)
                {
                    return m_Configs[i];
                }
            }

            // When no Id is small enough, such as chapter 0 with Ids 1, 5, 10, the last row (Id
            // 10) is returned. With an empty table the index is -1, and the list indexer throws
            // ArgumentOutOfRangeException.
            return m_Configs[m_Configs.Count - 1];
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(TrialRewardConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "TrialRewardConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    
    /// <summary>
    /// C类配置表：Hotfix层
    /// </summary>
    public class TrialRewardConfig: IConfig
    {
				protected int m_TrialPrint;
				protected int m_GoldOrdinary;
				protected int m_UnitExpOrdinary;
				protected int m_GoldElite;
				protected int m_UnitExpElite;
				protected int m_ThroneCoreElite;
				protected int m_GoldBoss;
				protected int m_UnitExpBoss;
				protected int m_DiamondBoss;
				protected int m_ThroneCoreBoss;
		
		public int TrialPrint
		{
			get
			{
				this.Initialize();
				return m_TrialPrint;
			}
			protected set
			{
				m_TrialPrint = value;
			}
		}
		
		public int GoldOrdinary
		{
			get
			{
				this.Initialize();
				return m_GoldOrdinary;
			}
			protected set
			{
				m_GoldOrdinary = value;
			}
		}
		
		public int UnitExpOrdinary
		{
			get
			{
				this.Initialize();
				return m_UnitExpOrdinary;
			}
			protected set
			{
				m_UnitExpOrdinary = value;
			}
		}
		
		public int GoldElite
		{
			get
			{
				this.Initialize();
				return m_GoldElite;
			}
			protected set
			{
				m_GoldElite = value;
			}
		}
		
		public int UnitExpElite
		{
			get
			{
				this.Initialize();
				return m_UnitExpElite;
			}
			protected set
			{
				m_UnitExpElite = value;
			}
		}
		
		public int ThroneCoreElite
		{
			get
			{
				this.Initialize();
				return m_ThroneCoreElite;
			}
			protected set
			{
				m_ThroneCoreElite = value;
			}
		}
		
		public int GoldBoss
		{
			get
			{
				this.Initialize();
				return m_GoldBoss;
			}
			protected set
			{
				m_GoldBoss = value;
			}
		}
		
		public int UnitExpBoss
		{
			get
			{
				this.Initialize();
				return m_UnitExpBoss;
			}
			protected set
			{
				m_UnitExpBoss = value;
			}
		}
		
		public int DiamondBoss
		{
			get
			{
				this.Initialize();
				return m_DiamondBoss;
			}
			protected set
			{
				m_DiamondBoss = value;
			}
		}
		
		public int ThroneCoreBoss
		{
			get
			{
				this.Initialize();
				return m_ThroneCoreBoss;
			}
			protected set
			{
				m_ThroneCoreBoss = value;
			}
		}


		/// <summary>
		/// Marks this table as having no bonus columns.
		/// </summary>
		public TrialRewardConfig()
		{
			this.m_HasBonus = false;
		}

		/// <summary>
		/// Reads all ten reward columns once through QueryInt.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
					TrialPrint = QueryInt("TrialPrint");
				GoldOrdinary = QueryInt("GoldOrdinary");
				UnitExpOrdinary = QueryInt("UnitExpOrdinary");
				GoldElite = QueryInt("GoldElite");
				UnitExpElite = QueryInt("UnitExpElite");
				ThroneCoreElite = QueryInt("ThroneCoreElite");
				GoldBoss = QueryInt("GoldBoss");
				UnitExpBoss = QueryInt("UnitExpBoss");
				DiamondBoss = QueryInt("DiamondBoss");
				ThroneCoreBoss = QueryInt("ThroneCoreBoss");
			return base.Initialize();
		}
    }
}
