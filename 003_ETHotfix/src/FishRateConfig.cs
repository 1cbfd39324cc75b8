/*
 * Holds one row of quality weights, one Fix64 value for each of the Blue, Purple, Orange and Red
 * columns, loaded on first access through Initialize.
 */
namespace ETHotfix
{
	public partial class FishRateConfig: ETModel.IConfig
	{


		protected Fix64 m_Blue;
		protected Fix64 m_Purple;
		protected Fix64 m_Orange;
		protected Fix64 m_Red;
		
		public Fix64 Blue
		{
            
			get
			{
				Initialize();
				return m_Blue;
			}
			protected set
			{
				m_Blue = value;
			}
		}

		public Fix64 Purple
		{
            
			get
			{
				Initialize();
				return m_Purple;
			}
			protected set
			{
				m_Purple = value;
			}
		}

		public Fix64 Orange
		{
            
			get
			{
				Initialize();
				return m_Orange;
			}
			protected set
			{
				m_Orange = value;
			}
		}

		public Fix64 Red
		{
            
			get
			{
				Initialize();
				return m_Red;
			}
			protected set
			{
				m_Red = value;
			}
		}

		public FishRateConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// The column names match the names FishRateConfigCategory builds from the Quality
			// values when it queries these weights by string.
			Blue = QueryFix64("Blue");
			Purple = QueryFix64("Purple");
			Orange = QueryFix64("Orange");
			Red = QueryFix64("Red");
			

			return base.Initialize();
		}
	}

}
