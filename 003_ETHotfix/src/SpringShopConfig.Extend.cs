/*
 * A theme shop row holding loop and order numbers, a group, reset and two condition values, an
 * icon, cost items with their counts, and one bonus slot. Most columns override ThemeConfig
 * properties, so code holding a ThemeConfig reads these values. Each getter runs Initialize first,
 * which reads all columns and returns false once m_Initialized is set.
 */
using ETModel;

namespace ETHotfix
{
    public class SpringShopConfig : ThemeConfig
    {
		protected int m_Loops;
		protected int m_No;
		/// <summary>
		/// SpringShopConfigCategory groups rows into ThemeGroupData by this value, and the first
		/// row of a group supplies that group's Id.
		/// </summary>
		protected int m_Group;
		protected int m_Reset;
		protected int m_Cond;
		protected int m_Cond2;
		protected string m_Icon;
		/// <summary>
		/// CostItems and CostNums are read as two separate int arrays, each from its own column.
		/// </summary>
		protected int[] m_CostItems;
		protected int[] m_CostNums;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public override int Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}
		public override int No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}
		public override int Group
		{
			get { Initialize(); return m_Group; }
			protected set { m_Group = value; }
		}
		public override int Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}
		public override int Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}
		public override int Cond2
		{
			get { Initialize(); return m_Cond2; }
			protected set { m_Cond2 = value; }
		}
		public override string Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}
		public override int[] CostItems
		{
			get { Initialize(); return m_CostItems; }
			protected set { m_CostItems = value; }
		}
		public override int[] CostNums
		{
			get { Initialize(); return m_CostNums; }
			protected set { m_CostNums = value; }
		}
		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

		public SpringShopConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// The setters store straight into the backing fields, so these calls do not loop back
			// into Initialize.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Cond2 = QueryInt("Cond2");
			Icon = QueryString("Icon");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
    }
}
