/*
 * One shop row from Theme/ThemeHeroShopConfig, filled on first access. Every getter calls
 * Initialize, which reads eleven columns, including the CostItems and CostNums arrays via
 * QueryIntArrayS, and then returns base.Initialize(). Repeat calls stop at the m_Initialized check
 * and return false.
 */
using ETModel;
namespace ETHotfix
{
	public class ThemeHeroShopConfig : ThemeConfig
	{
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

		protected int m_Group;
		public override int Group
		{
			get 
			{ 
				Initialize();
				return m_Group; 
			}
			protected set
			{
				m_Group = value;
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

		protected int m_UnlockType;
		public override int UnlockType
		{
			get 
			{ 
				Initialize();
				return m_UnlockType; 
			}
			protected set
			{
				m_UnlockType = value;
			}
		}

		protected int m_UnlockValue;
		public override int UnlockValue
		{
			get 
			{ 
				Initialize();
				return m_UnlockValue; 
			}
			protected set
			{
				m_UnlockValue = value;
			}
		}

		/// <summary>
		/// CostItems and CostNums come from separate columns, and the getters return the stored
		/// arrays themselves. A caller that modifies an element therefore changes it for every
		/// later reader.
		/// </summary>
		protected int[] m_CostItems;
		public override int[] CostItems
		{
			get 
			{ 
				Initialize();
				return m_CostItems; 
			}
			protected set
			{
				m_CostItems = value;
			}
		}

		protected int[] m_CostNums;
		public override int[] CostNums
		{
			get 
			{ 
				Initialize();
				return m_CostNums; 
			}
			protected set
			{
				m_CostNums = value;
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

		/// <summary>
		/// Worth is read last, after the bonus pair. Unlike BonusId1 and BonusNum1, it overrides a
		/// base property.
		/// </summary>
		protected int m_Worth;
		public override int Worth
		{
			get 
			{ 
				Initialize();
				return m_Worth; 
			}
			protected set
			{
				m_Worth = value;
			}
		}

		public ThemeHeroShopConfig()
		{
			// Set in the constructor, so the flag holds before any column is queried.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized) return false;
		
			// These assignments use setters only. A getter call here would re-enter Initialize
			// while m_Initialized is still false.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
			UnlockValue = QueryInt("UnlockValue");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Worth = QueryInt("Worth");

			return base.Initialize();
		}
	}
}
