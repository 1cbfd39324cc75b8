/*
 * Loads legion boss damage achievement rows from Legion/LegionBossDamageAchieveConfig: each row is
 * a Damage threshold with up to three reward id and count pairs. The category registers the row
 * type and file, then publishes itself through Instance after base.EndInit. Each row fills its
 * fields on the first getter call via Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionBossDamageAchieveConfigCategory: ACategory<LegionBossDamageAchieveConfig>
	{
		public static LegionBossDamageAchieveConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionBossDamageAchieveConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionBossDamageAchieveConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionBossDamageAchieveConfigCategory.Instance = this;
		}
	}

	// 军团boss伤害，按伤害
	public class LegionBossDamageAchieveConfig : IConfig
	{
		/// <summary>
		/// Stored as long, unlike the int thresholds in the other tables, so damage totals above
		/// int.MaxValue (2,147,483,647) can be expressed.
		/// </summary>
		protected long m_Damage;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		public long Damage { get{ Initialize(); return m_Damage; } protected set {m_Damage = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId2 { get{ Initialize(); return m_BonusId2; } protected set {m_BonusId2 = value;} }

		public int BonusNum2 { get{ Initialize(); return m_BonusNum2; } protected set {m_BonusNum2 = value;} }

		public int BonusId3 { get{ Initialize(); return m_BonusId3; } protected set {m_BonusId3 = value;} }

		public int BonusNum3 { get{ Initialize(); return m_BonusNum3; } protected set {m_BonusNum3 = value;} }

		public LegionBossDamageAchieveConfig()
		{
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// QueryLong matches the long field; an int reader could not carry values past
			// int.MaxValue. The reward columns that follow are plain ints.
			this.Damage = this.QueryLong("Damage");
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
