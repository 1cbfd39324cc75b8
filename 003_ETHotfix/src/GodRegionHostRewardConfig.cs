/*
 * Holds host reward rows, each carrying a single integer read from the "GlodNum" column, with
 * m_HasBonus false. The category stores itself in Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodRegionHostRewardConfigCategory : ACategory<GodRegionHostRewardConfig>
	{
		public static GodRegionHostRewardConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodRegionHostRewardConfig); } }

	    public override string ConfigFile { get { return "GodRegionHostRewardConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodRegionHostRewardConfig : IConfig
    {
		protected int m_GlodNum;
		public int GlodNum {
			get { Initialize(); return m_GlodNum; }
			protected set { m_GlodNum = value; }
		}
		
        public GodRegionHostRewardConfig():base()
        {
			m_HasBonus = false;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			// The column key must stay spelled exactly as the table header. It matches the
			// property name GlodNum as it stands.
			GlodNum = QueryInt("GlodNum");

            return base.Initialize();
		}
    }
}
