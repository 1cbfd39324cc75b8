/*
 * Reads the Theme/ThemeTohnoTowerSweepConfig_2 table into rows with the same eight integer columns
 * as the unsuffixed sweep table, held by a category with its own static Instance. Rows load on the
 * first property read: each getter runs Initialize, which queries every column and then defers to
 * the base.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTohnoTowerSweepConfig_2Category : ThemeConfigCategory
	{
		public static ThemeTohnoTowerSweepConfig_2Category Instance;
        public override Type ConfigType { get { return typeof(ThemeTohnoTowerSweepConfig_2); } }
        public override string ConfigFile { get { return "Theme/ThemeTohnoTowerSweepConfig_2"; } }

        public override void EndInit()
		{
            base.EndInit();
            // This is set after base.EndInit completes, so a reader of Instance never sees this
            // category before its base setup has run. A later EndInit call replaces it.
            Instance = this;
		}
	}
	
	public class ThemeTohnoTowerSweepConfig_2: ThemeConfig
	{		
				
		protected int m_Loops;
		protected int m_No;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
				
				
		/// <summary>
		/// Loops and No override base-class members, so base code that reads them through virtual
		/// dispatch also triggers the lazy load.
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		public ThemeTohnoTowerSweepConfig_2() : base()
		{
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			// Once m_Initialized is true, this returns false without reading anything.
			if (m_Initialized)
				return false;

            Loops = this.QueryInt("Loops");
            No = this.QueryInt("No");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId2 = this.QueryInt("BonusId2");
            BonusNum2 = this.QueryInt("BonusNum2");
            BonusId3 = this.QueryInt("BonusId3");
            BonusNum3 = this.QueryInt("BonusNum3");

            // This is called last, after all eight fields are filled. On a first load, its return
            // value becomes this method's result.
            return base.Initialize();
		}  
	}
}
