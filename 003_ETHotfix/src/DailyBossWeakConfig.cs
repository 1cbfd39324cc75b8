using NLog;
using System;

namespace ETHotfix
{
	public class DailyBossWeakConfig : ETModel.IConfig
	{
		protected int m_Type;
		protected int[] m_AddArray;
		protected Fix64 m_BuffValue;
		
		public int Type
		{
			get
			{
				Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}
		
		public int[] AddArray
		{
			get
			{
				Initialize();
				// The getter hands out the stored array itself, so a caller writing into it
				// changes what every later reader sees.
				return m_AddArray;
			}
			protected set
			{
				m_AddArray = value;
			}
		}
		
		public Fix64 BuffValue
		{
			get
			{
				Initialize();
				return m_BuffValue;
			}
			protected set
			{
				m_BuffValue = value;
			}
		}
		

		public DailyBossWeakConfig()
		{
			m_HasBonus = false;
		}
	
		public override bool Initialize()
	    {
	        if (m_Initialized)
	        {
	            return false;
	        }

			Type = QueryInt("Type");
			AddArray = QueryIntArrayS("AddArray");
			BuffValue = QueryFix64("BuffValue");
            return base.Initialize();
	    }

	}
}
