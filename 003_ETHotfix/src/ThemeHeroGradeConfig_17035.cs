/*
 * Represents one row of the Theme/ThemeHeroGradeConfig_17035 table and loads it lazily. Each
 * getter calls Initialize first, and Initialize pulls every column into its backing field in one
 * pass, using QueryInt or QueryString, before handing over to the base class. Once m_Initialized
 * is true, Initialize returns false straight away, so later reads cost only that check.
 */
using ETModel;
namespace ETHotfix
{
	public class ThemeHeroGradeConfig_17035: ThemeConfig
	{
		/// <summary>
		/// Each backing field keeps its default, 0 or null, until Initialize runs. Subclass code
		/// that reads the field directly instead of through the getter skips that load.
		/// </summary>
		protected int m_Loops;
		public override int Loops
		{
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

		protected int m_No;
		public override int No
		{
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

		protected int m_Cond;
		public override int Cond
		{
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

		protected int m_Cond2;
		public override int Cond2
		{
			get 
			{ 
				Initialize();
				return m_Cond2; 
			}
			protected set
			{
				m_Cond2 = value;
			}
		}

		protected string m_Product;
		public override string Product
		{
			get 
			{ 
				Initialize();
				return m_Product; 
			}
			protected set
			{
				m_Product = value;
			}
		}

		protected int m_BonusId1;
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

		protected int m_BonusNum1;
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

		protected int m_BonusId2;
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

		protected int m_BonusNum2;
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

		protected int m_BonusId3;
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

		protected int m_BonusNum3;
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

		protected int m_BonusId4;
		public int BonusId4
		{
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

		protected int m_BonusNum4;
		public int BonusNum4
		{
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

		protected int m_BonusId5;
		public int BonusId5
		{
			get 
			{ 
				Initialize();
				return m_BonusId5; 
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}

		protected int m_BonusNum5;
		public int BonusNum5
		{
			get 
			{ 
				Initialize();
				return m_BonusNum5; 
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}

		public ThemeHeroGradeConfig_17035()
		{
			// The inherited flag is set at construction rather than in Initialize, so it is
			// already true before any column is read.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Repeat calls return false here instead of the base result, so only the first call's
			// return value comes from base.Initialize.
			if (m_Initialized) return false;
		
			// Values are assigned only through setters. Reading a getter here would call
			// Initialize again while m_Initialized is still false, and the calls would recurse
			// without end.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Cond2 = QueryInt("Cond2");
			Product = QueryString("Product");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");

			return base.Initialize();
		}
	}
}
