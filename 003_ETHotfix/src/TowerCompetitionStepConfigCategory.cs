/*
 * Loads the Theme/TowerCompetitionStepConfig table into TowerCompetitionStepConfig rows through
 * RankGroupBonusConfigCategory. Each row overrides the RankBonusConfig members Group, Max and Min
 * and adds three BonusId/BonusNum pairs, nine int columns in all. The first getter call on a row
 * runs Initialize, which queries all nine columns in one pass. The category becomes reachable
 * through the static Instance once EndInit has run.
 */
namespace ETHotfix
{
	/// <summary>
	/// The attribute arguments are passed as written. This category derives from
	/// RankGroupBonusConfigCategory rather than ACategory directly.
	/// </summary>
	[ETModel.Config(true, Duel=1)]
	public class TowerCompetitionStepConfigCategory: RankGroupBonusConfigCategory
	{
		public static TowerCompetitionStepConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(TowerCompetitionStepConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/TowerCompetitionStepConfig"; }
		}

		/// <summary>
		/// Instance is set only after base.EndInit returns without throwing.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// A row that supplies Group, Max and Min as overrides, so code written against RankBonusConfig
	/// reads them through Initialize as well.
	/// </summary>
	public class TowerCompetitionStepConfig: RankBonusConfig
	{
		#region Property
		
		/// <summary>
		/// Every getter here calls Initialize before returning its field. Reading Min first, for
		/// example, also loads Group, Max and all bonus columns.
		/// </summary>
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

		#endregion
		
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

		public TowerCompetitionStepConfig()
		{
			// m_HasBonus is set to true, matching the three bonus pairs this row carries.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Max and Min are stored exactly as the table gives them.
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			
			// The first call returns base.Initialize's result. Repeat calls return false at the
			// guard above.
			return base.Initialize();
		}
	}
}
