/*
 * Holds one fishing-level row: required Exp, bait count, rod level, daily purchase and diamond
 * cost values, plus two named attribute bonuses whose values are Fix64 fixed-point numbers. Every
 * getter calls Initialize, which reads all the columns once on first access.
 */
namespace ETHotfix
{
	public partial class FishLevelConfig: ETModel.IConfig
	{
		protected int m_Level;
		protected int m_Exp;
		protected int m_BaitCount;
		protected int m_RodLevel;
		protected int m_DailyBuy;
		protected int m_CostDiamond;
		/// <summary>
		/// Attr1 and Attr2 are attribute names read as strings. Each one is paired with the Fix64
		/// value in the field that follows it.
		/// </summary>
		protected string m_Attr1;
		protected Fix64 m_AttrValue1;
		protected string m_Attr2;
		protected Fix64 m_AttrValue2;
		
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

		public int Exp
		{
            
			get
			{
				Initialize();
				return m_Exp;
			}
			protected set
			{
				m_Exp = value;
			}
		}

		public int BaitCount
		{
            
			get
			{
				Initialize();
				return m_BaitCount;
			}
			protected set
			{
				m_BaitCount = value;
			}
		}

		public int RodLevel
		{
            
			get
			{
				Initialize();
				return m_RodLevel;
			}
			protected set
			{
				m_RodLevel = value;
			}
		}

		public int DailyBuy
		{
            
			get
			{
				Initialize();
				return m_DailyBuy;
			}
			protected set
			{
				m_DailyBuy = value;
			}
		}

		public int CostDiamond
		{
            
			get
			{
				Initialize();
				return m_CostDiamond;
			}
			protected set
			{
				m_CostDiamond = value;
			}
		}

		public string Attr1
		{
            
			get
			{
				Initialize();
				return m_Attr1;
			}
			protected set
			{
				m_Attr1 = value;
			}
		}

		public Fix64 AttrValue1
		{
            
			get
			{
				Initialize();
				return m_AttrValue1;
			}
			protected set
			{
				m_AttrValue1 = value;
			}
		}

		public string Attr2
		{
            
			get
			{
				Initialize();
				return m_Attr2;
			}
			protected set
			{
				m_Attr2 = value;
			}
		}

		public Fix64 AttrValue2
		{
            
			get
			{
				Initialize();
				return m_AttrValue2;
			}
			protected set
			{
				m_AttrValue2 = value;
			}
		}

		public FishLevelConfig()
		{
			// This row sets m_HasBonus to false, unlike GiftCodeConfig, which sets it to true.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Once the row is initialized, this returns false without reading the columns again.
			if (m_Initialized)
			{
				return false;
			}

			// Level is also the key FishLevelConfigCategory uses to index this row.
			Level = QueryInt("Level");
			Exp = QueryInt("Exp");
			BaitCount = QueryInt("BaitCount");
			RodLevel = QueryInt("RodLevel");
			DailyBuy = QueryInt("DailyBuy");
			CostDiamond = QueryInt("CostDiamond");
			Attr1 = QueryString("Attr1");
			// The attribute values are read with QueryFix64, which keeps them as fixed-point
			// numbers instead of float.
			AttrValue1 = QueryFix64("AttrValue1");
			Attr2 = QueryString("Attr2");
			AttrValue2 = QueryFix64("AttrValue2");
			

			// The row's Initialize result is whatever base.Initialize returns after all the fields
			// are set.
			return base.Initialize();
		}
	}

}
