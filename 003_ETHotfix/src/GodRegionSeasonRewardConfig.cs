/*
 * Holds season reward rows built on AServerBonusConfig, each with three bonus id and count pairs,
 * loaded from named columns when any property is first read. The category stores Instance once
 * base.EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodRegionSeasonRewardConfigCategory : ACategory<GodRegionSeasonRewardConfig>
	{
		public static GodRegionSeasonRewardConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodRegionSeasonRewardConfig); } }

	    public override string ConfigFile { get { return "GodRegionSeasonRewardConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodRegionSeasonRewardConfig : AServerBonusConfig
    {
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		/// <summary>
		/// The pairs are numbered 1 to 3, and each is read as id then count. The code here does not
		/// check a slot whose columns are empty; it keeps whatever QueryInt returns for them.
		/// </summary>
		public int BonusId1 {
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1 {
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId2 {
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2 {
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		public int BonusId3 {
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		public int BonusNum3 {
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		
        public GodRegionSeasonRewardConfig():base()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returning false when the row is already loaded is what keeps each getter's Initialize
		/// call from querying the table again after the first read.
		/// </summary>
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			// base.Initialize is only called once all six of the row's fields are set.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

            return base.Initialize();
		}
    }
}
