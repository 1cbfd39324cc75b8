/*
 * Loads the legion aid achievement table from Legion/LegionAidAchieveConfig, each row holding a
 * Times count and up to three reward id and count pairs. The category's ConfigType and ConfigFile
 * tell the loader which class to build and which file to read, and EndInit then stores the
 * category in the static Instance. Row fields are filled by Initialize on the first getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionAidAchieveConfigCategory: ACategory<LegionAidAchieveConfig>
	{
		/// <summary>
		/// Static and reassigned by each EndInit, so it refers to the most recently finished load
		/// of this category.
		/// </summary>
		public static LegionAidAchieveConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionAidAchieveConfig); }
				
		}
		
		public override string ConfigFile
		{
			// The path includes the Legion folder, unlike the ladder weekly table's bare file
			// name.
			get { return "Legion/LegionAidAchieveConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionAidAchieveConfigCategory.Instance = this;
		}
	}

	// 驰援功能
	public class LegionAidAchieveConfig : IConfig
	{
		protected int m_Times;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		public int Times { get{ Initialize(); return m_Times; } protected set {m_Times = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId2 { get{ Initialize(); return m_BonusId2; } protected set {m_BonusId2 = value;} }

		public int BonusNum2 { get{ Initialize(); return m_BonusNum2; } protected set {m_BonusNum2 = value;} }

		public int BonusId3 { get{ Initialize(); return m_BonusId3; } protected set {m_BonusId3 = value;} }

		public int BonusNum3 { get{ Initialize(); return m_BonusNum3; } protected set {m_BonusNum3 = value;} }

		public LegionAidAchieveConfig()
		{
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// Times comes first, then the three BonusIdN and BonusNumN pairs in order.
			this.Times = this.QueryInt("Times");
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
