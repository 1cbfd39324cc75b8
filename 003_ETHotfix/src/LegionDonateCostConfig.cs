/*
 * Loads legion donation rows from Legion/LegionDonateCostConfig. Each row gives a MaxTimes limit,
 * a CostItem with an int array of cost counts, an Exp gain and two reward id and count pairs. The
 * category publishes itself through Instance after base.EndInit, and the fields load on the first
 * getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionDonateCostConfigCategory: ACategory<LegionDonateCostConfig>
	{
		public static LegionDonateCostConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionDonateCostConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionDonateCostConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionDonateCostConfigCategory.Instance = this;
		}
	}

	public class LegionDonateCostConfig : IConfig
	{
		public const int GoldDonate = 1;

		public const int DiamondDonate = 2;

		public const int VipDonate = 3;

		protected int m_MaxTimes;

		protected int m_CostItem;

		protected int[] m_CostCount;

		protected int m_Exp;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		public int MaxTimes { get{ Initialize(); return m_MaxTimes; } protected set {m_MaxTimes = value;} }

		public int CostItem { get{ Initialize(); return m_CostItem; } protected set {m_CostItem = value;} }

		/// <summary>
		/// Returns the cached array itself, so a caller that writes into it changes the value every
		/// later reader of this row sees.
		/// </summary>
		public int[] CostCount { get{ Initialize(); return m_CostCount; } protected set {m_CostCount = value;} }

		public int Exp { get{ Initialize(); return m_Exp; } protected set {m_Exp = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId2 { get{ Initialize(); return m_BonusId2; } protected set {m_BonusId2 = value;} }

		public int BonusNum2 { get{ Initialize(); return m_BonusNum2; } protected set {m_BonusNum2 = value;} }

		public LegionDonateCostConfig()
		{
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.MaxTimes = this.QueryInt("MaxTimes");
			this.CostItem = this.QueryInt("CostItem");
			// CostCount is read with QueryIntArrayS into an int array, while every other column
			// here is a single value.
			this.CostCount = this.QueryIntArrayS("CostCount");
			this.Exp = this.QueryInt("Exp");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			return base.Initialize();
		}
	}
}
