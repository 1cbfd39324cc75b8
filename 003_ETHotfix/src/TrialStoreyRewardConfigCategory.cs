/*
 * Groups storey-clear reward rows by Chapter and returns one row for a chapter and storey.
 * GetConfig picks a row by its position in the chapter's list, not by the row's own Storey column.
 * The list order is the order dict enumerated the rows in, so a table's rows for each chapter must
 * be listed storey 1 first. TrialStoreyRewardConfig holds up to three bonus entries, each made of
 * a type, an id and a count.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using ETModel;
    
    /// <summary>
    /// 爬塔：层通关礼包
    /// </summary>
    [ConfigAttribute(-1073741568)]
    public class TrialStoreyRewardConfigCategory: ACategory<TrialStoreyRewardConfig>
    {
        /// <summary>
        /// Chapter to rows, in the order dict enumerated them.
        /// </summary>
        private Dictionary<int, List<TrialStoreyRewardConfig>> m_Dictionary;

        /// <summary>
        /// Set in EndInit after the base step has run.
        /// </summary>
        public static TrialStoreyRewardConfigCategory Instance;

        /// <summary>
        /// A类配置表
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            
            m_Dictionary = new Dictionary<int, List<TrialStoreyRewardConfig>>();
            // 一个键一个值
            this.dict.Foreach((key,value) => {

                // Each distinct Chapter value gets its own list.
                if (!m_Dictionary.ContainsKey(value.Chapter))
                {
                    m_Dictionary.Add(value.Chapter, new List<TrialStoreyRewardConfig>());
                }
                m_Dictionary[value.Chapter].Add(value);
            });
        }

        public TrialStoreyRewardConfig GetConfig(int chapter,int storey)
        {
            int key = 0;
            // Stops at the matching chapter if there is one. Otherwise key ends as the last key
            // enumerated. Example: with chapters 1, 2, 3 and chapter 5 requested, key becomes 3.
            // With an empty dictionary key stays 0, ContainsKey fails and null is returned.
            foreach (var item in m_Dictionary)
            {
                key = item.Key;
                if (chapter == item.Key)
                {
                    break;
                }
            }
            if (m_Dictionary.ContainsKey(key))
            {
                // Clamps a storey past the end. Example: a list of 10 and storey 12 become storey
                // 10, which reads index 9. A storey below 1 is not raised, so storey-1 is negative
                // and the indexer throws ArgumentOutOfRangeException.
                if (m_Dictionary[key].Count < storey)
                {
                    storey = m_Dictionary[key].Count;
                }
                return m_Dictionary[key][storey-1];
            }
            return null;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(TrialStoreyRewardConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "TrialStoreyRewardConfig";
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
    public class TrialStoreyRewardConfig: IConfig
    {
				protected int m_Chapter;
				protected int m_Storey;
				protected ItemType m_BonusType1;
				protected int m_BonusId1;
				protected int m_BonusNum1;
				protected ItemType m_BonusType2;
				protected int m_BonusId2;
				protected int m_BonusNum2;
				protected ItemType m_BonusType3;
				protected int m_BonusId3;
				protected int m_BonusNum3;
		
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


		/// <summary>
		/// Marks this table as carrying bonus columns.
		/// </summary>
		public TrialStoreyRewardConfig()
		{
			this.m_HasBonus = true;
		}

		/// <summary>
		/// Reads the three bonus triples, each a type parsed into ItemType followed by an id and a
		/// count.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
					Chapter = QueryInt("Chapter");
			Storey = QueryInt("Storey");
				BonusType1 = QueryEnum<ItemType>("BonusType1");
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				BonusType2 = QueryEnum<ItemType>("BonusType2");
				BonusId2 = QueryInt("BonusId2");
				BonusNum2 = QueryInt("BonusNum2");
				BonusType3 = QueryEnum<ItemType>("BonusType3");
				BonusId3 = QueryInt("BonusId3");
				BonusNum3 = QueryInt("BonusNum3");

			return base.Initialize();
		}
    }
}
