/*
 * Defines the Fish/FishRodLevelConfig table, each row giving a Level, a Rate, and the CostItem and
 * CostCount it names. All four integers are read once, by Initialize, on the first getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FishRodLevelConfigCategory : ACategory<FishRodLevelConfig>
	{
		public static FishRodLevelConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FishRodLevelConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Fish/FishRodLevelConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class FishRodLevelConfig : IConfig
	{
		protected int m_Level;
		protected int m_Rate;
		protected int m_CostItem;
		protected int m_CostCount;
		
		public int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}
		public int Rate
		{
			get
			{
				Initialize();
				return m_Rate;
			}
			protected set
			{
				m_Rate = value;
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
		public FishRodLevelConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// The guard makes repeat calls cheap. After the first load, each getter's Initialize call
		/// returns false at once, and the getter returns the stored field without reading the row
		/// again.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Level = QueryInt("Level");
			Rate = QueryInt("Rate");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			return base.Initialize();
		}
	}
}
