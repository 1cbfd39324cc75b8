/*
 * Loads the legion cup reward table from Legion/LegionCupBonusConfig. Each row belongs to a Group
 * and covers a rank band from Min to Max, with up to five reward id and count pairs. The category
 * derives from RankGroupBonusConfigCategory rather than directly from ACategory, and the row
 * extends RankBonusConfig, overriding Group, Max and Min. Instance is set after base.EndInit.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The attribute argument uses the positive 0x40000000 form, as does the other
	/// RankGroupBonusConfigCategory subclass in this document, while the ACategory subclasses use
	/// the negative form.
	/// </summary>
	[Config(0x40000000 + 256)]
	public class LegionCupBonusConfigCategory: RankGroupBonusConfigCategory
	{
		public static LegionCupBonusConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionCupBonusConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionCupBonusConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionCupBonusConfigCategory.Instance = this;
		}
	}

	//军团杯奖励配置
	public class LegionCupBonusConfig : RankBonusConfig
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

		protected int m_BonusId4;

		protected int m_BonusNum4;

		protected int m_BonusId5;

		protected int m_BonusNum5;

		/// <summary>
		/// Group, Max and Min are overrides, so code typed as RankBonusConfig reads these lazily
		/// loaded values.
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

		public int BonusId4 { get{ Initialize(); return m_BonusId4; } protected set {m_BonusId4 = value;} }

		public int BonusNum4 { get{ Initialize(); return m_BonusNum4; } protected set {m_BonusNum4 = value;} }

		public int BonusId5 { get{ Initialize(); return m_BonusId5; } protected set {m_BonusId5 = value;} }

		public int BonusNum5 { get{ Initialize(); return m_BonusNum5; } protected set {m_BonusNum5 = value;} }

		public LegionCupBonusConfig()
		{
			// True, matching the five reward pairs.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// Group, Max and Min come first, then the five pairs; each getter call re-enters this
			// method until m_Initialized is set.
			this.Group = this.QueryInt("Group");
			this.Max = this.QueryInt("Max");
			this.Min = this.QueryInt("Min");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			return base.Initialize();
		}
	}
}
