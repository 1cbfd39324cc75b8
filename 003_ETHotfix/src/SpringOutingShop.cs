/*
 * Defines shop rows and the category that exposes them through a static Instance after EndInit. A
 * row carries loop, number, group, reset and condition values, an icon name, a worth, two integer
 * arrays for costs and one bonus pair. Fields fill on first access: each getter calls Initialize,
 * which reads arrays with QueryIntArrayS, the icon with QueryString and the rest with QueryInt,
 * then calls the base.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingShopConfigCategory: ThemeConfigCategory
	{
		public SpringOutingShopConfigCategory(){}
		
		public static SpringOutingShopConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingShopConfig);
		public override string ConfigFile => "Theme/SpringOutingShopConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingShopConfig : ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected int m_Group;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Icon;
		protected int m_Worth;
		/// <summary>
		/// Filled from two separate keys; nothing in this class ties the length of one to the
		/// other.
		/// </summary>
		protected int[] m_CostItems;
		protected int[] m_CostNums;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		public override int Worth { get { Initialize(); return m_Worth; } protected set { m_Worth = value; } }
		/// <summary>
		/// Returns the stored array reference itself, so a caller that changes its elements changes
		/// what every later reader sees.
		/// </summary>
		public override int[] CostItems { get { Initialize(); return m_CostItems; } protected set { m_CostItems = value; } }
		public override int[] CostNums { get { Initialize(); return m_CostNums; } protected set { m_CostNums = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public SpringOutingShopConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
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
		    CostItems = QueryIntArrayS("CostItems");
		    CostNums = QueryIntArrayS("CostNums");
		    BonusId1 = QueryInt("BonusId1");
		    BonusNum1 = QueryInt("BonusNum1");

		    // Called once all eleven fields hold their values; a repeat call never gets here.
		    return base.Initialize();
		}

	}
}
