/*
 * Loads the weekly ladder reward table, where each row pairs a points threshold, NeedValue, with
 * one reward id and count. The category names the file and row type and, after EndInit, exposes
 * itself through the static Instance.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LadderWeeklyBonusConfigCategory: ACategory<LadderWeeklyBonusConfig>
	{
		public static LadderWeeklyBonusConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LadderWeeklyBonusConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "LadderWeeklyBonusConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			// Assigned only after base.EndInit has finished, so Instance stays null until loading
			// completes.
			LadderWeeklyBonusConfigCategory.Instance = this;
		}
	}

	// 一周积分，按积分
	public class LadderWeeklyBonusConfig : IConfig
	{
		protected int m_NeedValue;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		public int NeedValue { get{ Initialize(); return m_NeedValue; } protected set {m_NeedValue = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public LadderWeeklyBonusConfig()
		{
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// NeedValue is read before the reward pair, all with QueryInt; the getters load lazily
			// as in the other rows.
			this.NeedValue = this.QueryInt("NeedValue");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
