/*
 * Holds one lazily loaded row of charge buff settings: three ints and a Fix64 Value. Each getter
 * calls Initialize, which reads the columns of the same names and then defers to the base
 * Initialize.
 */
using NLog;

namespace ETHotfix
{
	public class ChargeBuffConfig : ETModel.IConfig
	{
		protected int m_Pay;
		protected int m_Times;
		protected int m_TowerTimes;
		protected Fix64 m_Value;
		
		public int Pay
		{
			get
			{
				Initialize();
				return m_Pay;
			}
			protected set
			{
				m_Pay = value;
			}
		}
		
		public int Times
		{
			get
			{
				Initialize();
				return m_Times;
			}
			protected set
			{
				m_Times = value;
			}
		}
		
		public int TowerTimes
		{
			get
			{
				Initialize();
				return m_TowerTimes;
			}
			protected set
			{
				m_TowerTimes = value;
			}
		}
		
		public Fix64 Value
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
		

		public ChargeBuffConfig()
		{
			m_HasBonus = false;
		}
	
		public override bool Initialize()
	    {
	        if (m_Initialized)
	        {
	            return false;
	        }

			// The protected setters write the fields directly, so filling them here does not
			// re-enter Initialize the way the getters would.
			Pay = QueryInt("Pay");
			Times = QueryInt("Times");
			TowerTimes = QueryInt("TowerTimes");
			Value = QueryFix64("Value");
            return base.Initialize();
	    }

	}
}
