/*
 * Loads legion cup kill reward rows from Legion/LegionCupKillBonusConfig. A row holds only three
 * reward id and count pairs, with no threshold column. The category publishes itself via Instance
 * after base.EndInit, and row values load on the first getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionCupKillBonusConfigCategory: ACategory<LegionCupKillBonusConfig>
	{
		public static LegionCupKillBonusConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionCupKillBonusConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionCupKillBonusConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionCupKillBonusConfigCategory.Instance = this;
		}
	}

	//军团杯击杀奖励
	public class LegionCupKillBonusConfig : IConfig
	{
		public const int First = 3;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId2 { get{ Initialize(); return m_BonusId2; } protected set {m_BonusId2 = value;} }

		public int BonusNum2 { get{ Initialize(); return m_BonusNum2; } protected set {m_BonusNum2 = value;} }

		public int BonusId3 { get{ Initialize(); return m_BonusId3; } protected set {m_BonusId3 = value;} }

		public int BonusNum3 { get{ Initialize(); return m_BonusNum3; } protected set {m_BonusNum3 = value;} }

		public LegionCupKillBonusConfig()
		{
			// True, matching the three Bonus pairs below.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// Only the reward pairs are read; the First constant is fixed in code and not taken
			// from the data.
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
