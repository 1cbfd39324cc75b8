/*
 * Binds Theme/ThemeTrainConfig_02 to typed rows whose four integer fields are read lazily by
 * column name. The loaded category is exposed through a static Instance that is set at the end of
 * EndInit.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTrainConfig_02Category : ThemeConfigCategory
	{
		public static ThemeTrainConfig_02Category Instance;
        public override Type ConfigType { get { return typeof(ThemeTrainConfig_02); } }
        public override string ConfigFile { get { return "Theme/ThemeTrainConfig_02"; } }

        public override void EndInit()
		{
            base.EndInit();
            Instance = this;
		}
	}
	
	public class ThemeTrainConfig_02: ThemeConfig
	{		
				
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
				
				
		/// <summary>
		/// No and Cond override base-class properties, so virtual reads from base code also trigger
		/// the load.
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public ThemeTrainConfig_02() : base()
		{
			// This is applied to every row at construction, before Initialize has run.
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

            No = this.QueryInt("No");
            Cond = this.QueryInt("Cond");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");

            // This is reached only on a first load, after the four fields are stored. Its result
            // is returned unchanged.
            return base.Initialize();
		}  
	}
}
