/*
 * Loads the Theme/ThemeForgeShopConfig_6000 table into ThemeForgeShopConfig_6000 rows through a
 * ThemeConfigCategory that becomes reachable as Instance after EndInit. Each row carries grouping
 * and unlock columns, parallel cost item and cost count arrays, a single reward pair and a worth
 * value. Any getter triggers Initialize, which fills all eleven fields by column name on first
 * use.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class ThemeForgeShopConfig_6000Category : ThemeConfigCategory
	{
		/// <summary>
		/// Holds the last instance to finish EndInit; null before any has.
		/// </summary>
		public static ThemeForgeShopConfig_6000Category Instance;

		public override System.Type ConfigType { get { return typeof(ThemeForgeShopConfig_6000); } }

		public override string ConfigFile { get { return "Theme/ThemeForgeShopConfig_6000"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeForgeShopConfig_6000 : ThemeConfig
	{
		protected int m_Loops;

		protected int m_No;
		/// <summary>
		/// 分组用的Id
		/// </summary>
		protected int m_Group;
		/// <summary>
		/// 解锁需要的好感度ID
		/// </summary>
		protected int m_Cond;
		/// <summary>
		/// 兑换品类型 0:JVPStuff 1:Stuff 2:CardUnit 
		/// </summary>
		protected int m_UnlockType;
		/// <summary>
		/// 解锁物品ID
		/// </summary>
		protected int m_UnlockValue;
		/// <summary>
		/// 兑换列表 物品类型:StuffTypeId
		/// </summary>
		protected int[] m_CostItems;
		/// <summary>
		/// 兑换列表 物品数量
		/// </summary>
		protected int[] m_CostNums;
		/// <summary>
		/// 奖励物品Id1
		/// </summary>
		protected int m_BonusId1;
		/// <summary>
		/// 奖励物品数量1
		/// </summary>
		protected int m_BonusNum1;
		/// <summary>
		/// 兑换品价值等额物品
		/// </summary>
		protected int m_Worth;

		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}

		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}

		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
		}

		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}

		public override int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}
			protected set { m_UnlockType = value; }
		}

		public override int UnlockValue
		{
			get
			{
				Initialize();
				return m_UnlockValue;
			}
			protected set { m_UnlockValue = value; }
		}

		/// <summary>
		/// The getter hands out the stored array reference, so changes made by a caller persist in
		/// the cached row.
		/// </summary>
		public override int[] CostItems
		{
			get
			{
				Initialize();
				return m_CostItems;
			}
			protected set { m_CostItems = value; }
		}

		/// <summary>
		/// Meant to be indexed together with CostItems; this class does no length comparison
		/// between them.
		/// </summary>
		public override int[] CostNums
		{
			get
			{
				Initialize();
				return m_CostNums;
			}
			protected set { m_CostNums = value; }
		}

		/// <summary>
		/// A non-override member, so a ThemeConfig reference does not reach it; BonusNum1 behaves
		/// the same way.
		/// </summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}

		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}

		public override int Worth
		{
			get
			{
				Initialize();
				return m_Worth;
			}
			protected set { m_Worth = value; }
		}

		public ThemeForgeShopConfig_6000()
		{
			// Sets the inherited m_HasBonus flag for every row of this type, before loading.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
			UnlockValue = QueryInt("UnlockValue");
			// The two list columns are parsed by QueryIntArrayS, while every other column is a
			// single QueryInt.
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Worth = QueryInt("Worth");
			// Runs the base initialization only after all eleven fields are stored, and forwards
			// its result.
			return base.Initialize();
		}
	}
}
