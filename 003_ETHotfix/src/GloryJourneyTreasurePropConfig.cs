/*
 * Loads a table whose rows each hold one integer array, Props, read from the "Props" column the
 * first time it is accessed. The category stores itself in Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GloryJourneyTreasurePropConfigCategory : ACategory<GloryJourneyTreasurePropConfig>
	{
		public static GloryJourneyTreasurePropConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GloryJourneyTreasurePropConfig); } }

	    public override string ConfigFile { get { return "GloryJourney/GloryJourneyTreasurePropConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GloryJourneyTreasurePropConfig : IConfig
    {
		protected int[] m_Props;
		/// <summary>
		/// The getter returns the stored array itself, so a caller that changes its elements
		/// changes what every later reader of this row sees.
		/// </summary>
		public int[] Props {
			get { Initialize(); return m_Props; }
			protected set { m_Props = value; }
		}
		
        public GloryJourneyTreasurePropConfig():base()
        {
			m_HasBonus = false;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			Props = QueryIntArrayS("Props");

            return base.Initialize();
		}
    }
}
