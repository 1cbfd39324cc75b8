/*
 * Loads the Theme/ThemeTrainConfig_05 table as rows of integer columns fetched on demand. The
 * category registers the row type and path, and it becomes the static Instance at the end of
 * EndInit.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTrainConfig_05Category : ThemeConfigCategory
	{
		public static ThemeTrainConfig_05Category Instance;
        public override Type ConfigType { get { return typeof(ThemeTrainConfig_05); } }
        public override string ConfigFile { get { return "Theme/ThemeTrainConfig_05"; } }

        public override void EndInit()
		{
            base.EndInit();
            Instance = this;
		}
	}
	
	public class ThemeTrainConfig_05: ThemeConfig
	{		
				
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
				
				
		/// <summary>
		/// Like the other getters, these overrides of base members load the whole row, not just
		/// their own column, on first access.
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public ThemeTrainConfig_05() : base()
		{
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			// This returns false when the row is already loaded, and nothing is re-queried.
			if (m_Initialized)
				return false;

            No = this.QueryInt("No");
            Cond = this.QueryInt("Cond");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");

            // The base call follows the column reads. On a first call, its result is this method's
            // result.
            return base.Initialize();
		}  
	}
}
