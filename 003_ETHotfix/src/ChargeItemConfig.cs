using NLog;

namespace ETHotfix
{
	public class ChargeItemConfig : AServerBonusConfig
	{
		protected string m_ProductId;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		
		public string ProductId
		{
			get
			{
				Initialize();
				return m_ProductId;
			}
			protected set
			{
				m_ProductId = value;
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
		

		public ChargeItemConfig()
		{
			// ChargeBuffConfig sets this flag to false, while this row, which carries BonusId
			// columns, sets it to true.
			m_HasBonus = true;
		}
	
		public override bool Initialize()
	    {
	        // When m_Initialized is already set, the method returns false and leaves the fields as
	        // they are. The repeated calls from every getter then stop at this check.
	        if (m_Initialized)
	        {
	            return false;
	        }

			ProductId = QueryString("ProductId");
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
