/*
 * Declares a category that maps Theme/ThemeVipLoginConfig_4000 to ThemeVipLoginConfig_4000 rows
 * and stores itself in a static Instance once the base EndInit finishes. Each row keeps its Loops,
 * No, Cond and Worth columns and three bonus id/count pairs in protected fields. These are loaded
 * through QueryInt by Initialize the first time any getter runs, and Initialize then hands off to
 * the base Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeVipLoginConfig_4000Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run. A later category object completing EndInit overwrites it.
		/// </summary>
		public static ThemeVipLoginConfig_4000Category Instance;

		public override System.Type ConfigType
		{
			get { return typeof(ThemeVipLoginConfig_4000); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeVipLoginConfig_4000"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

	}

	public class ThemeVipLoginConfig_4000 : ThemeConfig
	{
		protected int                m_Loops;

		public override int Loops
		{
			// Initialize runs before the field is returned, so the first read of any column loads
			// all ten. The protected setter does not call Initialize.
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}

		protected int                m_No;

		public override int No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}

		protected int                m_Cond;

		public override int Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}

		protected int                m_Worth;

		public override int Worth
		{
			get { Initialize(); return m_Worth; }
			protected set { m_Worth = value; }
		}

		protected int                m_BonusId1;

		/// <summary>
		/// BonusId1 is paired with BonusNum1, and likewise for 2 and 3. Each pair is read from its
		/// own named columns. Unlike Loops, No, Cond and Worth, these six are declared here rather
		/// than overridden.
		/// </summary>
		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

		protected int                m_BonusNum1;

		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

		protected int                m_BonusId2;

		public int BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}

		protected int                m_BonusNum2;

		public int BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}

		protected int                m_BonusId3;

		public int BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}

		protected int                m_BonusNum3;

		public int BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}

		public ThemeVipLoginConfig_4000()
		{
			// The inherited bonus flag is set true here, before any column read can trigger
			// Initialize.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Once initialized, returns false and re-reads nothing. This method never assigns the
			// flag.
			if (m_Initialized)
				return false;
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Worth = QueryInt("Worth");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			return base.Initialize();
		}
	}
}
