/*
 * Declares the Fish/FishRodStarConfig table, whose rows hold a Star, the CostItem and CostCount
 * tied to it, an integer Icon and a Fix64 AttrValue. Initialize reads all five columns on the
 * first getter call, and later calls return at the m_Initialized check.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FishRodStarConfigCategory : ACategory<FishRodStarConfig>
	{
		public static FishRodStarConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FishRodStarConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Fish/FishRodStarConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class FishRodStarConfig : IConfig
	{
		protected int m_Star;
		protected int m_CostItem;
		protected int m_CostCount;
		/// <summary>
		/// Icon is an integer here, read with QueryInt, not a string as in FishGiftConfig.
		/// </summary>
		protected int m_Icon;
		protected Fix64 m_AttrValue;
		
		public int Star
		{
			get
			{
				Initialize();
				return m_Star;
			}
			protected set
			{
				m_Star = value;
			}
		}
		public int CostItem
		{
			get
			{
				Initialize();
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
				Initialize();
				return m_CostCount;
			}
			protected set
			{
				m_CostCount = value;
			}
		}
		public int Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set
			{
				m_Icon = value;
			}
		}
		public Fix64 AttrValue
		{
			get
			{
				Initialize();
				return m_AttrValue;
			}
			protected set
			{
				m_AttrValue = value;
			}
		}
		public FishRodStarConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// QueryFix64 gives AttrValue a Fix64 rather than a float. It is read last, just before
		/// base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Star = QueryInt("Star");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			Icon = QueryInt("Icon");
			AttrValue = QueryFix64("AttrValue");
			return base.Initialize();
		}
	}
}
