/*
 * Binds the Theme/ThemeTohnoTowerSweepConfig table to typed rows. The category names the row type
 * and the file. Each row fills its eight integer fields lazily, because every getter calls
 * Initialize before it returns its field.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTohnoTowerSweepConfigCategory : ThemeConfigCategory
	{
		public static ThemeTohnoTowerSweepConfigCategory Instance;
        public override Type ConfigType { get { return typeof(ThemeTohnoTowerSweepConfig); } }
        public override string ConfigFile { get { return "Theme/ThemeTohnoTowerSweepConfig"; } }

        public override void EndInit()
		{
            base.EndInit();
            // Instance is set only after base.EndInit has returned. If more than one object of
            // this category runs EndInit, the last one is kept.
            Instance = this;
		}
	}
	
	public class ThemeTohnoTowerSweepConfig: ThemeConfig
	{		
				
		protected int m_Loops;
		protected int m_No;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
				
				
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		public ThemeTohnoTowerSweepConfig() : base()
		{
			// This is set in the constructor, so the flag holds for every row before any column is
			// read.
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			// Once the flag is true, getters skip the queries and this method returns false. This
			// override never sets the flag itself.
			if (m_Initialized)
				return false;

            // The protected setters write the fields without calling Initialize, so these
            // assignments do not recurse. Each key must match a column name exactly.
            Loops = this.QueryInt("Loops");
            No = this.QueryInt("No");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId2 = this.QueryInt("BonusId2");
            BonusNum2 = this.QueryInt("BonusNum2");
            BonusId3 = this.QueryInt("BonusId3");
            BonusNum3 = this.QueryInt("BonusNum3");

            return base.Initialize();
		}  
	}
}
