/*
 * Holds one shop entry row of a theme table: Loops, No, Group, Reset, Cond, Icon, Worth, the
 * CostItems and CostNums arrays, and one bonus id and count pair. Each getter calls Initialize
 * first. The first effective run reads the integers with QueryInt, Icon with QueryString and the
 * two cost lists with QueryIntArrayS, all by column name.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RallyShopConfig : ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected int m_Group;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Icon;
		protected int m_Worth;
		/// <summary>
		/// CostItems and CostNums come from separate columns, and nothing here compares their
		/// lengths. Callers that index one array by the other depend on the table keeping the two
		/// the same length.
		/// </summary>
		protected int[] m_CostItems;
		protected int[] m_CostNums;

		// 获得物品
		protected int m_BonusId1;
		
		protected int m_BonusNum1;
	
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
			
		public override int Reset
		{
			get
			{ 
				Initialize();
				return m_Reset;
			}
			protected set
			{
				m_Reset = value;
			}
		}
			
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
			
		public override string Icon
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
			
		public override int[] CostItems
		{
			get
			{ 
				Initialize();
				// Returns the stored array itself, so any change a caller makes to its elements is
				// seen by every later reader of this row.
				return m_CostItems;
			}
			protected set
			{
				m_CostItems = value;
			}
		}
			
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
		
		public RallyShopConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			// Icon is the only text column in this row, so it is the only value read with
			// QueryString.
			Icon = QueryString("Icon");
			Worth = QueryInt("Worth");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");

			// 获得物品
			BonusId1 = QueryInt("BonusId1");
			
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}

		
	}
}
