/*
 * Defines the row and category types for the boss-rise-battle rank bonus tables. There are four
 * row classes with the same layout: Group, Max, Min and three bonus id/amount pairs. The 2060,
 * 3169 and 3180 tables each also get a category class that deriving from
 * RankGroupBonusConfigCategory ties to a row class and a path under Theme/. Rows load lazily:
 * every property getter calls Initialize first, which reads all nine columns by name through
 * QueryInt and then returns base.Initialize(). The first read of any one property therefore fills
 * every field of the row at once.
 */
namespace ETHotfix
{
    /// <summary>
    /// Group, Max and Min override RankBonusConfig members, so code holding only a base reference
    /// still reaches these getters and their lazy load. BonusId1 to BonusNum3 are new members and
    /// are reachable only through this concrete type.
    /// </summary>
    public class BossRiseBattleRankConfig : RankBonusConfig
    {
        /// <summary>
        /// Each backing field stays at its default 0 until Initialize has filled it. Because the
        /// fields are protected, a subclass that reads one directly skips the lazy load and can see
        /// that 0.
        /// </summary>
        protected int m_Group;

        protected int m_Max;

        protected int m_Min;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// The setter is protected and is called only from Initialize in this class, so outside
        /// code can read Group but never assign it.
        /// </summary>
        public override int Group
        {
            get
            {
                // Initialize runs before the field is read, so the caller gets the column value
                // rather than the default 0. The bool it returns is discarded, so an
                // already-loaded row and a freshly loaded one look the same here.
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        /// <summary>
        /// Max comes straight from the "Max" column. Neither this getter nor Initialize compares it
        /// with Min, so a row holding Min 5 and Max 3 is returned exactly as stored.
        /// </summary>
        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }

        /// <summary>
        /// Same lazy pattern as Max, reading the "Min" column.
        /// </summary>
        public override int Min
        {
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }

        /// <summary>
        /// Each id/amount pair comes from columns with matching suffixes, for example "BonusId1"
        /// and "BonusNum1". Both are filled in the same Initialize pass, so the two halves of a
        /// pair are never left in different load states.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        /// <summary>
        /// Sets the base flag m_HasBonus to true before any property can be read.
        /// BuffBindAttrConfig sets the same flag to false.
        /// </summary>
        public BossRiseBattleRankConfig() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Returns false at once when m_Initialized is already set. Otherwise it queries each
        /// column by its exact name and returns whatever base.Initialize() returns. Nothing in this
        /// method sets m_Initialized itself, so whether later getter calls skip the queries depends
        /// on the base call.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			// These assignments go through the protected setters, which never call Initialize, so
			// filling the fields does not re-enter this method. Reading a getter at this point
			// would re-enter it, because m_Initialized has not changed since the check above.
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base call comes last, after all nine fields are stored, so anything it does sees
			// the row fully filled. Its result becomes this method's result.
			return base.Initialize();
        }
    }
    /// <summary>
    /// Pairs the row class BossRiseBattleRankConfig_2060 with the resource of the same name under
    /// Theme/. All three rank categories in this file carry the same ConfigAttribute argument.
    /// </summary>
    [ETModel.ConfigAttribute(1073742080)]
    public class BossRiseBattleRankConfig_2060Category : RankGroupBonusConfigCategory
    {
		/// <summary>
		/// Starts out null and is assigned in EndInit. Each category class has its own static
		/// field, so this one never holds the 3169 or 3180 category. A later EndInit on another
		/// instance of this class replaces the stored instance.
		/// </summary>
		public static BossRiseBattleRankConfig_2060Category Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleRankConfig_2060); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleRankConfig_2060";}}
		public override void EndInit()
        {
            // base.EndInit() runs before Instance is assigned, so code that finds Instance set
            // gets a category whose base setup has already finished.
            base.EndInit();
            Instance = this;
        }
    }


    /// <summary>
    /// Same columns, lazy loading and m_HasBonus value as BossRiseBattleRankConfig. The two classes
    /// are not related by inheritance, so a column added to one must be added to the other by hand.
    /// </summary>
    public class BossRiseBattleRankConfig_2060 : RankBonusConfig
    {
        protected int m_Group;

        protected int m_Max;

        protected int m_Min;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        public override int Group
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

        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }

        public override int Min
        {
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        public BossRiseBattleRankConfig_2060() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Same rule as the unsuffixed row: returns false if already loaded, otherwise fills all
        /// nine fields and returns base.Initialize().
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
        }
    }
    /// <summary>
    /// Category for the 3169 table, built the same way as the 2060 one. Its Instance field is
    /// independent of the other categories'.
    /// </summary>
    [ETModel.ConfigAttribute(1073742080)]
    public class BossRiseBattleRankConfig_3169Category : RankGroupBonusConfigCategory
    {
		public static BossRiseBattleRankConfig_3169Category Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleRankConfig_3169); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleRankConfig_3169";}}
		public override void EndInit()
        {
            base.EndInit();
            // Assigned only after base.EndInit() has completed.
            Instance = this;
        }
    }


    /// <summary>
    /// The row class that BossRiseBattleRankConfig_3169Category returns from ConfigType.
    /// </summary>
    public class BossRiseBattleRankConfig_3169 : RankBonusConfig
    {
        protected int m_Group;

        protected int m_Max;

        protected int m_Min;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        public override int Group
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

        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }

        public override int Min
        {
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        public BossRiseBattleRankConfig_3169() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Each value is looked up by its column-name string. Renaming a property does not change
        /// which column it reads; only editing the string does.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
        }
    }
    /// <summary>
    /// Category for the 3180 table, following the same pattern as 2060 and 3169.
    /// </summary>
    [ETModel.ConfigAttribute(1073742080)]
    public class BossRiseBattleRankConfig_3180Category : RankGroupBonusConfigCategory
    {
		public static BossRiseBattleRankConfig_3180Category Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleRankConfig_3180); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleRankConfig_3180";}}
		public override void EndInit()
        {
            base.EndInit();
            // Assigned after the base setup, as in the other rank categories.
            Instance = this;
        }
    }


    /// <summary>
    /// The row class that BossRiseBattleRankConfig_3180Category returns from ConfigType.
    /// </summary>
    public class BossRiseBattleRankConfig_3180 : RankBonusConfig
    {
        protected int m_Group;

        protected int m_Max;

        protected int m_Min;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        public override int Group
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

        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }

        public override int Min
        {
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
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
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        /// <summary>
        /// Rows of the 3180 table also set m_HasBonus to true.
        /// </summary>
        public BossRiseBattleRankConfig_3180() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// On a fresh row, reading just Min runs this whole method. Group, Max and all three bonus
        /// pairs are filled too, not only the value asked for.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
        }
    }
}
