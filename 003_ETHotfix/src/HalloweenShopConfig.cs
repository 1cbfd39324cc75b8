/*
 * Holds one row of a theme shop table: cycle, entry number, tab group, reset mode, condition,
 * icon, worth, two cost arrays and one bonus id and count. Each getter calls Initialize first, so
 * the first read loads all eleven columns. Icon is read with QueryString, CostItems and CostNums
 * with QueryIntArrayS, and the rest with QueryInt. After m_Initialized is true, the stored values
 * are returned directly.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenShopConfig : ThemeConfig
	{

		protected int m_Loops;

		protected int m_No;

		protected int m_Group;

		protected int m_Reset;

		protected int m_Cond;

		protected string m_Icon;

		protected int m_Worth;

		/// <summary>
		/// These are the only array fields in this row, and they stay null until Initialize assigns
		/// them.
		/// </summary>
		protected int[] m_CostItems;

		protected int[] m_CostNums;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		// 期数
		public override int Loops {
			get {
				Initialize();
				return m_Loops;
			}
			
			protected set { m_Loops = value; }
			
		}

		// 编号(编号为0时有默认值)
		public override int No {
			get {
				Initialize();
				return m_No;
			}
			
			protected set { m_No = value; }
			
		}

		// 页签(字段可选)
		public override int Group {
			get {
				Initialize();
				return m_Group;
			}
			
			protected set { m_Group = value; }
			
		}

		// 刷新方式
		public override int Reset {
			get {
				Initialize();
				return m_Reset;
			}
			
			protected set { m_Reset = value; }
			
		}

		// 触发条件
		public override int Cond {
			get {
				Initialize();
				return m_Cond;
			}
			
			protected set { m_Cond = value; }
			
		}

		// 图标
		public override string Icon {
			get {
				Initialize();
				return m_Icon;
			}
			
			protected set { m_Icon = value; }
			
		}

		// 价值
		public override int Worth {
			get {
				Initialize();
				return m_Worth;
			}
			
			protected set { m_Worth = value; }
			
		}

		// 价格稀有物品
		public override int[] CostItems {
			get {
				Initialize();
				return m_CostItems;
			}
			
			// The setter stores the array reference that it is given.
			protected set { m_CostItems = value; }
			
		}

		// 价格数量
		public override int[] CostNums {
			get {
				Initialize();
				return m_CostNums;
			}
			
			protected set { m_CostNums = value; }
			
		}

		/// <summary>
		/// Declared without override, so a ThemeConfig reference cannot read the bonus columns.
		/// </summary>
		public int BonusId1 {
			get {
				Initialize();
				return m_BonusId1;
			}
			
			protected set { m_BonusId1 = value; }
			
		}

		public int BonusNum1 {
			get {
				Initialize();
				return m_BonusNum1;
			}
			
			protected set { m_BonusNum1 = value; }
			
		}

		public HalloweenShopConfig()
		{
			// The inherited m_HasBonus flag is set to true at construction.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// A repeat call returns false and keeps the arrays that are already stored.
			if (m_Initialized)
			{
				return false;
			}
			
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Icon = QueryString("Icon");
			Worth = QueryInt("Worth");
			// CostItems and CostNums are read independently, and nothing here compares their
			// lengths.
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");

			// The base Initialize runs after all eleven columns have been stored.
			return base.Initialize();
		}
	}
}
