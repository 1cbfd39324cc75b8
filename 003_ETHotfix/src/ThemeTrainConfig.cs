/*
 * Maps the Theme/ThemeTrainConfig table to rows holding four integers read by column name. The
 * category publishes itself as Instance after its base EndInit, and each row loads on its first
 * getter call.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTrainConfigCategory : ThemeConfigCategory
	{
		public static ThemeTrainConfigCategory Instance;
        public override Type ConfigType { get { return typeof(ThemeTrainConfig); } }
        public override string ConfigFile { get { return "Theme/ThemeTrainConfig"; } }

        public override void EndInit()
		{
            base.EndInit();
            // This is assigned after base.EndInit, so Instance points to a category whose base
            // setup has finished.
            Instance = this;
		}
	}
	
	public class ThemeTrainConfig: ThemeConfig
	{		
				
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
				
				
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public ThemeTrainConfig() : base()
		{
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			// This guards against repeat loads: when m_Initialized is true, no column is queried
			// and the method returns false.
			if (m_Initialized)
				return false;

            // Values go through the protected setters, which skip Initialize, so filling the row
            // cannot re-enter this method.
            No = this.QueryInt("No");
            Cond = this.QueryInt("Cond");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");

            return base.Initialize();
		}  
	}
}
