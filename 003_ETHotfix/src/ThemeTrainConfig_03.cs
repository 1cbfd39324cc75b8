/*
 * Gives typed access to the Theme/ThemeTrainConfig_03 table. The category supplies the row type
 * and file path, and each row defers reading its integer columns until a property is first read.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTrainConfig_03Category : ThemeConfigCategory
	{
		public static ThemeTrainConfig_03Category Instance;
        public override Type ConfigType { get { return typeof(ThemeTrainConfig_03); } }
        public override string ConfigFile { get { return "Theme/ThemeTrainConfig_03"; } }

        public override void EndInit()
		{
            base.EndInit();
            // If more than one object of this category reaches EndInit, Instance keeps the last
            // one.
            Instance = this;
		}
	}
	
	public class ThemeTrainConfig_03: ThemeConfig
	{		
				
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
				
				
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public ThemeTrainConfig_03() : base()
		{
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			// After the flag is true, this returns false immediately, so later getter calls do no
			// work.
			if (m_Initialized)
				return false;

            No = this.QueryInt("No");
            Cond = this.QueryInt("Cond");
            BonusId1 = this.QueryInt("BonusId1");
            // Column keys are plain strings that match the property names. Renaming one side
            // without the other changes what QueryInt looks up.
            BonusNum1 = this.QueryInt("BonusNum1");

            return base.Initialize();
		}  
	}
}
