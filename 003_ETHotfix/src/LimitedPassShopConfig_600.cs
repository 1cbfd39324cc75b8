/*
 * Loads the limited-pass shop table from Theme/LimitedPassShopConfig_600 through a
 * ThemeConfigCategory that exposes itself as Instance after EndInit. Each row overrides nine
 * ThemeConfig members, among them Group, Reset, Icon and the two int cost arrays, and adds one
 * BonusId1 and BonusNum1 pair of its own. Like the other rows it reads nothing at construction;
 * the first property read runs Initialize, which fills all eleven fields.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LimitedPassShopConfig_600Category: ThemeConfigCategory
	{
		public static LimitedPassShopConfig_600Category Instance;
	
		public override System.Type ConfigType { get { return typeof(LimitedPassShopConfig_600);}}
			
		public override string ConfigFile { get { return "Theme/LimitedPassShopConfig_600"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LimitedPassShopConfig_600: ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected int m_Group;
		protected int m_Reset;
		protected int m_Cond;
		protected int m_Cond2;
		/// <summary>
		/// m_Icon is a string, and m_CostItems and m_CostNums are int arrays whose getters return
		/// the stored references.
		/// </summary>
		protected string m_Icon;
		protected int[] m_CostItems;
		protected int[] m_CostNums;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		/// <summary>
		/// 循环周期
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		
		/// <summary>
		/// 编号
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		
		/// <summary>
		/// 档ID
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		
		/// <summary>
		/// 限购次数
		/// </summary>
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		
		/// <summary>
		/// 解锁条件
		/// </summary>
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		
		/// <summary>
		/// 解锁前置
		/// </summary>
		public override int Cond2 { get { Initialize(); return m_Cond2; } protected set { m_Cond2 = value; } }
		
		/// <summary>
		/// 图标
		/// </summary>
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		
		/// <summary>
		/// 兑换道具组
		/// </summary>
		public override int[] CostItems { get { Initialize(); return m_CostItems; } protected set { m_CostItems = value; } }
		
		/// <summary>
		/// 兑换道具数量
		/// </summary>
		public override int[] CostNums { get { Initialize(); return m_CostNums; } protected set { m_CostNums = value; } }
		
		/// <summary>
		/// 兑换道具组
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		/// <summary>
		/// 兑换道具数量
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		
		public LimitedPassShopConfig_600()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Returns false without re-reading once m_Initialized is set; the first call reads eleven
		/// columns and returns base.Initialize().
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Cond2 = QueryInt("Cond2");
			// Icon comes from QueryString, the only string column in this row.
			Icon = QueryString("Icon");
			// CostItems and CostNums are read separately with QueryIntArrayS; nothing here checks
			// that their lengths match.
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			// This row has a single bonus pair, unlike the three pairs of LimitedPassConfig_600.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			
			return base.Initialize();
		}
	}
}
