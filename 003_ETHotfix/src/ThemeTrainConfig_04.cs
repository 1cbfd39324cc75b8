/*
 * Turns the Theme/ThemeTrainConfig_04 table into typed rows. Every property getter calls
 * Initialize first, which fills the fields from QueryInt once and then runs the base Initialize.
 * The category sets its static Instance when EndInit finishes.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTrainConfig_04Category : ThemeConfigCategory
	{
		public static ThemeTrainConfig_04Category Instance;
        public override Type ConfigType { get { return typeof(ThemeTrainConfig_04); } }
        public override string ConfigFile { get { return "Theme/ThemeTrainConfig_04"; } }

        public override void EndInit()
		{
            base.EndInit();
            // This runs after base.EndInit, so the published category has finished its base setup.
            Instance = this;
		}
	}
	
	public class ThemeTrainConfig_04: ThemeConfig
	{		
				
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
				
				
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public ThemeTrainConfig_04() : base()
		{
			// This is set for every row of this type before any data is read.
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

            No = this.QueryInt("No");
            Cond = this.QueryInt("Cond");
            BonusId1 = this.QueryInt("BonusId1");
            // This is the last column read; the base Initialize is called only after it.
            BonusNum1 = this.QueryInt("BonusNum1");

            return base.Initialize();
		}  
	}
}
