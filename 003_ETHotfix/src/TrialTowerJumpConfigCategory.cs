/*
 * The category loads TrialTowerJumpConfig rows from a path under an Emblem folder and splits them
 * into two lists by IsSingle. GetJumpStorey takes a team flag, storeys and power but reads none of
 * them. The file also defines TrialTowerRewardConfig, a lazily read row with a storey, a power
 * threshold stored as long, an IsSingle flag, three bonus entries and an int array of daily reward
 * counts.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using ETModel;
    
    /// <summary>
    /// A类配置表：Hotfix层
    /// </summary>
    [ConfigAttribute(-1073741568)]
    public class TrialTowerJumpConfigCategory: ACategory<TrialTowerJumpConfig>
    {
        /// <summary>
        /// Keyed by IsSingle, so it holds at most two lists: true and false. It is protected rather
        /// than private, so derived types can read it.
        /// </summary>
        protected Dictionary<bool, List<TrialTowerJumpConfig>> m_Groups;
        
        /// <summary>
        /// Set in EndInit after the base step has run.
        /// </summary>
        public static TrialTowerJumpConfigCategory Instance;

        /// <summary>
        /// A类配置表
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<bool, List<TrialTowerJumpConfig>>();
            // Iterates dict.Values directly, where the other categories use Foreach. Each row's
            // IsSingle getter triggers that row's lazy read.
            foreach (TrialTowerJumpConfig item in  dict.Values)
            {
                if (!m_Groups.ContainsKey(item.IsSingle))
                {
                    m_Groups.Add(item.IsSingle, new List<TrialTowerJumpConfig>());
                }
                m_Groups[item.IsSingle].Add(item);
            }
        }
        /// <summary>
        /// isSingle 个人还是队伍
        /// storey 原层
        /// newWave 新层
        /// 目前总是返回0
        /// </summary>
        public int GetJumpStorey(bool isSingle, int storey, int newWave, long power)
        {
            return 0;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(TrialTowerJumpConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                // Unlike the other tables in this document, this file name includes a folder
                // prefix.
                return "Emblem/TrialTowerJumpConfig";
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
    public class TrialTowerRewardConfig: IConfig
    {
				protected int m_Storey;
				protected long m_Power;
				protected bool m_IsSingle;
				protected ItemType m_BonusType1;
				protected int m_BonusId1;
				protected int m_BonusNum1;
				protected ItemType m_BonusType2;
				protected int m_BonusId2;
				protected int m_BonusNum2;
				protected ItemType m_BonusType3;
				protected int m_BonusId3;
				protected int m_BonusNum3;
				protected int[] m_DaliyRewardNum;
		
		public int Storey
		{
			get
			{
				this.Initialize();
				return m_Storey;
			}
			protected set
			{
				m_Storey = value;
			}
		}
		
		public long Power
		{
			get
			{
				this.Initialize();
				return m_Power;
			}
			protected set
			{
				m_Power = value;
			}
		}
		
		public bool IsSingle
		{
			get
			{
				this.Initialize();
				return m_IsSingle;
			}
			protected set
			{
				m_IsSingle = value;
			}
		}
		
		public ItemType BonusType1
		{
			get
			{
				this.Initialize();
				return m_BonusType1;
			}
			protected set
			{
				m_BonusType1 = value;
			}
		}
		
		public int BonusId1
		{
			get
			{
				this.Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}
		
		public int BonusNum1
		{
			get
			{
				this.Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}
		
		public ItemType BonusType2
		{
			get
			{
				this.Initialize();
				return m_BonusType2;
			}
			protected set
			{
				m_BonusType2 = value;
			}
		}
		
		public int BonusId2
		{
			get
			{
				this.Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}
		
		public int BonusNum2
		{
			get
			{
				this.Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}
		
		public ItemType BonusType3
		{
			get
			{
				this.Initialize();
				return m_BonusType3;
			}
			protected set
			{
				m_BonusType3 = value;
			}
		}
		
		public int BonusId3
		{
			get
			{
				this.Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}
		
		public int BonusNum3
		{
			get
			{
				this.Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}
		
		public int[] DaliyRewardNum
		{
			get
			{
				this.Initialize();
				return m_DaliyRewardNum;
			}
			protected set
			{
				m_DaliyRewardNum = value;
			}
		}


		/// <summary>
		/// Marks this table as carrying bonus columns.
		/// </summary>
		public TrialTowerRewardConfig()
		{
			this.m_HasBonus = true;
		}

		/// <summary>
		/// Reads Power with QueryLong, IsSingle with QueryBoolean, and DaliyRewardNum with the int
		/// array query. The remaining columns follow the same bonus-triple pattern as the storey
		/// reward table.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
					Storey = QueryInt("Storey");
				Power = QueryLong("Power");
				IsSingle = QueryBoolean("IsSingle");
				BonusType1 = QueryEnum<ItemType>("BonusType1");
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				BonusType2 = QueryEnum<ItemType>("BonusType2");
				BonusId2 = QueryInt("BonusId2");
				BonusNum2 = QueryInt("BonusNum2");
				BonusType3 = QueryEnum<ItemType>("BonusType3");
				BonusId3 = QueryInt("BonusId3");
				BonusNum3 = QueryInt("BonusNum3");
				DaliyRewardNum = QueryIntArrayS("DaliyRewardNum");

			return base.Initialize();
		}
    }
}
