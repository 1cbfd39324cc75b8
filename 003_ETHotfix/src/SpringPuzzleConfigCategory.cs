/*
 * Loads the Theme/SpringPuzzleConfig table and defines a row type with No and a single bonus pair.
 * Any getter loads the three columns on its first call through Initialize. Instance is set after
 * base EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringPuzzleConfigCategory : ThemeConfigCategory
    {
        public static SpringPuzzleConfigCategory Instance;

        public override Type ConfigType => typeof(SpringPuzzleConfig);
        public override string ConfigFile => "Theme/SpringPuzzleConfig";

        public override void EndInit()
        {
			base.EndInit();
			Instance = this;
        }
    }

    public class SpringPuzzleConfig : ThemeConfig
    {
		protected int m_No;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		
		/// <summary>
		/// The first read of any of these three properties loads all of them.
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}

		public SpringPuzzleConfig()
		{
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			if(m_Initialized)
			{
				// Returns false once the row is already initialized.
				return false;
			}
			No = QueryInt("No");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
            return base.Initialize();
        }
    }
}
