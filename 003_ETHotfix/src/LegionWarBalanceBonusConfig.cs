/*
 * Loads legion war final-score reward rows from Legion/LegionWarBalanceBonusConfig. Like the
 * legion cup table, its category extends RankGroupBonusConfigCategory and its row extends
 * RankBonusConfig, overriding Group, Max and Min; each row adds three reward id and count pairs.
 * Instance is set after base.EndInit, and rows load their columns on the first getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(0x40000000 + 256)]
	public class LegionWarBalanceBonusConfigCategory: RankGroupBonusConfigCategory
	{
		public static LegionWarBalanceBonusConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionWarBalanceBonusConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionWarBalanceBonusConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionWarBalanceBonusConfigCategory.Instance = this;
		}
	}

	//军团战决赛比分奖励配置
	public class LegionWarBalanceBonusConfig : RankBonusConfig
	{
		protected int m_Group;

		protected int m_Max;

		protected int m_Min;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// Overrides of RankBonusConfig members; reading them through a base reference still runs
		/// Initialize first.
		/// </summary>
		public override int Group { get{ Initialize(); return m_Group; } protected set {m_Group = value;} }

		public override int Max { get{ Initialize(); return m_Max; } protected set {m_Max = value;} }

		public override int Min { get{ Initialize(); return m_Min; } protected set {m_Min = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId2 { get{ Initialize(); return m_BonusId2; } protected set {m_BonusId2 = value;} }

		public int BonusNum2 { get{ Initialize(); return m_BonusNum2; } protected set {m_BonusNum2 = value;} }

		public int BonusId3 { get{ Initialize(); return m_BonusId3; } protected set {m_BonusId3 = value;} }

		public int BonusNum3 { get{ Initialize(); return m_BonusNum3; } protected set {m_BonusNum3 = value;} }

		public LegionWarBalanceBonusConfig()
		{
			// True, matching the three reward pairs.
			this.m_HasBonus = true;
		}

		/// <summary>
		/// Returns false without reading once m_Initialized is set; otherwise it fills all nine
		/// fields and returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// Group, Max and Min are read before the reward pairs, all as ints.
			this.Group = this.QueryInt("Group");
			this.Max = this.QueryInt("Max");
			this.Min = this.QueryInt("Min");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
