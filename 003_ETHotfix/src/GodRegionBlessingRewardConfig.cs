/*
 * Holds blessing reward rows, each with three fixed-point values and an integer Prayer, read from
 * named columns on first access. The config file path has no subfolder, and Instance is set after
 * base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741056)]
	public class GodRegionBlessingRewardConfigCategory : ACategory<GodRegionBlessingRewardConfig>
	{
		public static GodRegionBlessingRewardConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodRegionBlessingRewardConfig); } }

	    public override string ConfigFile { get { return "GodRegionBlessingRewardConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodRegionBlessingRewardConfig : IConfig
    {
		/// <summary>
		/// HighItem1, HighItem2 and LowItem1 are read through QueryFix64 into global::Fix64 fields,
		/// not floats.
		/// </summary>
		protected global::Fix64 m_HighItem1;
		protected global::Fix64 m_HighItem2;
		protected global::Fix64 m_LowItem1;
		protected int m_Prayer;
		public global::Fix64 HighItem1 {
			get { Initialize(); return m_HighItem1; }
			protected set { m_HighItem1 = value; }
		}
		public global::Fix64 HighItem2 {
			get { Initialize(); return m_HighItem2; }
			protected set { m_HighItem2 = value; }
		}
		public global::Fix64 LowItem1 {
			get { Initialize(); return m_LowItem1; }
			protected set { m_LowItem1 = value; }
		}
		public int Prayer {
			get { Initialize(); return m_Prayer; }
			protected set { m_Prayer = value; }
		}
		
        public GodRegionBlessingRewardConfig():base()
        {
			// m_HasBonus is false for this row type, unlike the reward rows that carry bonus id
			// and count pairs.
			m_HasBonus = false;
        }
		
		/// <summary>
		/// After the first call has loaded the row, later calls return false before querying any of
		/// the four columns.
		/// </summary>
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			HighItem1 = QueryFix64("HighItem1");
			HighItem2 = QueryFix64("HighItem2");
			LowItem1 = QueryFix64("LowItem1");
			Prayer = QueryInt("Prayer");

            return base.Initialize();
		}
    }
}
