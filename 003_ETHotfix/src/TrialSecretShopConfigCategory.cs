/*
 * Indexes secret-shop rows by chapter in two ways: a list of row ids per chapter, and per chapter
 * a map from slot to rows. Both lookups walk down from the requested chapter to the nearest lower
 * chapter that has entries. Chapter 1 is the final fallback, so the table needs a chapter 1 entry,
 * and GetConfigBySlot also needs slot 0 in it. TrialSecretShopConfig reads its bonus type as an
 * ItemType enum.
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
    public class TrialSecretShopConfigCategory: ACategory<TrialSecretShopConfig>
    {
        private List<TrialSecretShopConfig> m_Configs;

        /// <summary>
        /// Chapter to row Ids, in dict enumeration order.
        /// </summary>
        private Dictionary<int, List<int>> m_DicIds;
        
        /// <summary>
        /// Chapter, then slot, then the rows for that pair.
        /// </summary>
        private Dictionary<int,Dictionary<int,List<TrialSecretShopConfig>>> m_SlotDic;
        
        /// <summary>
        /// Set in EndInit after the base step has run.
        /// </summary>
        public static TrialSecretShopConfigCategory Instance;

        /// <summary>
        /// A类配置表
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            
            m_Configs = new List<TrialSecretShopConfig>();
            m_DicIds = new Dictionary<int, List<int>>();
            m_SlotDic = new Dictionary<int, Dictionary<int, List<TrialSecretShopConfig>>>();
            // 一个键一个值
            this.dict.Foreach((key,c) => {
                m_Configs.Add(c);
                
                // Rows from one chapter share a single list, so any chapter value, including 0 or
                // a negative one, gets its own entry.
                if (!m_DicIds.ContainsKey(c.Chapter))
                {
                    m_DicIds.Add(c.Chapter,new List<int>());
                }
                m_DicIds[c.Chapter].Add(c.Id);

                if (!m_SlotDic.ContainsKey(c.Chapter))
                {
                    m_SlotDic.Add(c.Chapter,new Dictionary<int, List<TrialSecretShopConfig>>());
                }

                if (!m_SlotDic[c.Chapter].ContainsKey(c.Slot))
                {
                    m_SlotDic[c.Chapter].Add(c.Slot,new List<TrialSecretShopConfig>());
                }
                m_SlotDic[c.Chapter][c.Slot].Add(c);
            });
        }

        /// <summary>
        /// Example: with chapters 1 and 4 present and chapter 6 requested, the loop checks 6 and 5,
        /// then returns chapter 4's ids. A chapter of 0 or less skips the loop and goes straight to
        /// chapter 1. If chapter 1 is absent, that lookup throws KeyNotFoundException. The returned
        /// list is the stored one, not a copy.
        /// </summary>
        public List<int> GetAllShop(int chapter)
        {
            for (int i = chapter; i > 0; i--)
            {
                if (m_DicIds.ContainsKey(i))
                {
                    return m_DicIds[i];
                }
            }
            return m_DicIds[1];
        }

        /// <summary>
        /// 按章节和槽位获取配置
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="slot"></param>
        public List<TrialSecretShopConfig> GetConfigBySlot(int chapter,int slot)
        {
            // Searches down from chapter and stops at the first chapter present. There it returns
            // the requested slot if that slot is non-empty, otherwise the first non-empty slot
            // among 0 to 3. It moves to a lower chapter only when the current one has none of
            // these. If every chapter fails, it returns chapter 1 slot 0, and that lookup throws
            // KeyNotFoundException when either key is missing.
            for (int i = chapter; i > 0; i--)
            {
                if (m_SlotDic.ContainsKey(i))
                {
                    var dic = m_SlotDic[i];
                    if (dic.ContainsKey(slot) && dic[slot] != null && dic[slot].Count > 0)
                    {
                        return dic[slot];
                    }

                    // Only slots 0 to 3 are tried as substitutes. A slot numbered 4 or higher is
                    // found only when it is requested directly.
                    for (int j = 0; j < 4; j++)
                    {
                        if (dic.ContainsKey(j) && dic[j] != null && dic[j].Count > 0)
                        {
                            return dic[j];
                        }
                    }
                }
            }
            //· 容错
            return m_SlotDic[1][0];
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(TrialSecretShopConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "TrialSecretShopConfig";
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
    public class TrialSecretShopConfig: IConfig
    {
				protected int m_Chapter;
				protected int m_CostItem;
				protected int m_CostCount;
				protected ItemType m_BonusType1;
				protected int m_BonusNum1;
				protected int m_BonusId1;
				protected int m_Seed1;
				protected int m_Discount;
				protected int m_Slot;
		
		public int Chapter
		{
			get
			{
				this.Initialize();
				return m_Chapter;
			}
			protected set
			{
				m_Chapter = value;
			}
		}


		public int CostItem
		{
			get
			{
				this.Initialize();
				return m_CostItem;
			}
			protected set
			{
				m_CostItem = value;
			}
		}
		
		public int CostCount
		{
			get
			{
				this.Initialize();
				return m_CostCount;
			}
			protected set
			{
				m_CostCount = value;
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
		
		public int Seed1
		{
			get
			{
				this.Initialize();
				return m_Seed1;
			}
			protected set
			{
				m_Seed1 = value;
			}
		}
		
		public int Discount
		{
			get
			{
				this.Initialize();
				return m_Discount;
			}
			protected set
			{
				m_Discount = value;
			}
		}
		
		public int Slot
		{
			get
			{
				this.Initialize();
				return m_Slot;
			}
			protected set
			{
				m_Slot = value;
			}
		}


		/// <summary>
		/// Marks this table as carrying bonus columns.
		/// </summary>
		public TrialSecretShopConfig()
		{
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
					Chapter = QueryInt("Chapter");
			CostItem = QueryInt("CostItem");
				CostCount = QueryInt("CostCount");
				// BonusType1 is parsed into ItemType, while the other columns are plain ints.
				BonusType1 = QueryEnum<ItemType>("BonusType1");
				BonusNum1 = QueryInt("BonusNum1");
				BonusId1 = QueryInt("BonusId1");
				Seed1 = QueryInt("Seed1");
				Discount = QueryInt("Discount");
				Slot = QueryInt("Slot");

			return base.Initialize();
		}
    }
}
