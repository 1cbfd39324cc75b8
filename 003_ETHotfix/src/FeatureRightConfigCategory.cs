/*
 * Loads the Activity/FeatureRightConfig table, whose rows give a Name, an integer Value, a text
 * ValueStr and two flags, IsPercent and IsReduce. Each getter triggers Initialize, which reads all
 * five columns on first use. The category becomes reachable through Instance only after its
 * EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FeatureRightConfigCategory : ACategory<FeatureRightConfig>
	{
		public static FeatureRightConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FeatureRightConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/FeatureRightConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class FeatureRightConfig : IConfig
	{
		/// <summary>
		/// Fixed integers on the row type that are not loaded from the table. Being const, their
		/// values are compiled into callers, so an edit reaches those callers only after they are
		/// rebuilt.
		/// </summary>
		public const int ExploreFreeTimes = 2;
		public const int ExploreDiamondTimes = 4;
		public const int ShapeDrawDiamondTimes = 30;
		public const int ShapeDrawDiamondCost = 10;
		public const int RemnantDiamondTimes = 30;
		public const int RemnantDiamondCost = 10;
		public const int DiamondAdventureUp1 = 0;
		public const int DiamondAdventureUp2 = 0;
		public const int CastleTrainCampUpTime = 0;
		public const int CastleTrainCampProtectTime = 0;
		public const int JobTrialBattleCount = 5;
		protected string m_Name;
		protected int m_Value;
		protected string m_ValueStr;
		protected bool m_IsPercent;
		protected bool m_IsReduce;
		
		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}
		public int Value
		{
			get
			{
				Initialize();
				return m_Value;
			}
			protected set
			{
				m_Value = value;
			}
		}
		public string ValueStr
		{
			get
			{
				Initialize();
				return m_ValueStr;
			}
			protected set
			{
				m_ValueStr = value;
			}
		}
		public bool IsPercent
		{
			get
			{
				Initialize();
				return m_IsPercent;
			}
			protected set
			{
				m_IsPercent = value;
			}
		}
		public bool IsReduce
		{
			get
			{
				Initialize();
				return m_IsReduce;
			}
			protected set
			{
				m_IsReduce = value;
			}
		}
		public FeatureRightConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// Value and ValueStr are read independently from separate columns, and nothing here
		/// derives one from the other. The two flags come from QueryBoolean.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Name = QueryString("Name");
			Value = QueryInt("Value");
			ValueStr = QueryString("ValueStr");
			IsPercent = QueryBoolean("IsPercent");
			IsReduce = QueryBoolean("IsReduce");
			return base.Initialize();
		}
	}
}
