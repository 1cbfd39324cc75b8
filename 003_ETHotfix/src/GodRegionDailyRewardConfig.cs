/*
 * Holds daily reward rows built on AServerBonusConfig, each with one bonus id and count. These
 * load from the "BonusId1" and "BonusNum1" columns on the first property read, and then
 * base.Initialize runs. The category sets Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodRegionDailyRewardConfigCategory : ACategory<GodRegionDailyRewardConfig>
	{
		public static GodRegionDailyRewardConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodRegionDailyRewardConfig); } }

	    public override string ConfigFile { get { return "GodRegionDailyRewardConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodRegionDailyRewardConfig : AServerBonusConfig
    {
		protected int m_BonusId1;
		protected int m_BonusNum1;
		public int BonusId1 {
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1 {
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		
        public GodRegionDailyRewardConfig():base()
        {
			m_HasBonus = true;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");

            // The base class's own Initialize is reached only on the first, loading call. Later
            // calls return false before reaching it.
            return base.Initialize();
		}
    }
}
