/*
 * Defines puzzle rows, each just a number and one bonus id/count pair, and a category that
 * publishes itself through a static Instance after EndInit. The first read of any property calls
 * Initialize, which loads the three values by key before calling the base.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingPuzzleConfigCategory: ThemeConfigCategory
	{
		public SpringOutingPuzzleConfigCategory(){}
		
		public static SpringOutingPuzzleConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingPuzzleConfig);
		public override string ConfigFile => "Theme/SpringOutingPuzzleConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingPuzzleConfig : ThemeConfig
	{
		protected int m_No;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public SpringOutingPuzzleConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
		    if (m_Initialized)
		    {
		        return false;
		    }

		    // Only three keys are read; No is the one member here that overrides a ThemeConfig
		    // property.
		    No = QueryInt("No");
		    BonusId1 = QueryInt("BonusId1");
		    BonusNum1 = QueryInt("BonusNum1");

		    return base.Initialize();
		}

	}
}
