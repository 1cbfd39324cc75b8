/*
 * Defines the row type for the "Theme/ThemeThroneForgeConfig_6000" table, built on ThemeConfig
 * rather than the task bases. Each getter calls Initialize first, so the first column read fills
 * all thirteen fields: Loops, No, Cond, Cond2, Product and four bonus id and count pairs. The
 * category becomes reachable through its static Instance only at the end of EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeThroneForgeConfig_6000Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; the last category of this type to finish EndInit is the one
		/// kept here.
		/// </summary>
		public static ThemeThroneForgeConfig_6000Category Instance;

		public override Type ConfigType { get => typeof (ThemeThroneForgeConfig_6000); }
		public override string ConfigFile { get => "Theme/ThemeThroneForgeConfig_6000";  }

		public override void EndInit()
		{
			base.EndInit();
			// Follows base.EndInit so Instance never exposes a partly loaded category.
			Instance = this;
		}
	}

	public class ThemeThroneForgeConfig_6000: ThemeConfig
	{
		/// <summary>
		/// Backing fields are written only by Initialize; read them through the properties so the
		/// lazy load runs first.
		/// </summary>
		protected int m_Loops;
		protected int m_No;
		protected int m_Cond;
		protected int m_Cond2;
		protected string m_Product;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;

		/// <summary>
		/// Loops through Product override ThemeConfig members; the four bonus pairs are available
		/// only through this concrete type. Setters skip Initialize, so Initialize can assign
		/// through them without recursing.
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override int Cond2 { get { Initialize(); return m_Cond2; } protected set { m_Cond2 = value; } }
		public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }


		public ThemeThroneForgeConfig_6000(): base()
		{
			// Set for every row of this type before any column is read.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when m_Initialized is already set; otherwise it reads all thirteen columns
		/// by name and returns base.Initialize's result. This class never writes m_Initialized, so
		/// repeat loads depend on the base.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Example: a first read of BonusNum4 runs all thirteen queries, then returns
			// m_BonusNum4; Product is the only column read as a string.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Cond2 = QueryInt("Cond2");
			Product = QueryString("Product");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			return base.Initialize();
		}
	}
}
