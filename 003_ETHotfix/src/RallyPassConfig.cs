/*
 * Describes a pass row with Loops, No and Cond overriding ThemeConfig members, plus four
 * BonusIdN/BonusNumN reward pairs declared here. Each getter calls Initialize first. Initialize
 * returns false when m_Initialized is set; otherwise it pulls the eleven columns through QueryInt
 * and returns base.Initialize. Setters only assign, so Initialize can use them without recursion,
 * and the constructor sets m_HasBonus to true.
 */
using ETModel;

namespace ETHotfix
{
	public class RallyPassConfig : ThemeConfig 
	{
		protected int m_Loops;
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		public override int Loops{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}
		public override int No{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}
		public override int Cond{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
			}
		}
		/// <summary>
		/// Reward pairs are matched by position: BonusId1 goes with BonusNum1, and so on up to 4. A
		/// change to one half of a pair needs the same change to the other half.
		/// </summary>
		public int BonusId1{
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
		public int BonusNum1{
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
		public int BonusId2{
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
		public int BonusNum2{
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
		public int BonusId3{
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
		public int BonusNum3{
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
		public int BonusId4{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}
		public int BonusNum4{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		public RallyPassConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
				return false;
			// Loops is read before No here, the reverse of the box and chapter rows. The order
			// does not change any value, since each call reads only its own named column.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			return base.Initialize();
		}
	}

}
