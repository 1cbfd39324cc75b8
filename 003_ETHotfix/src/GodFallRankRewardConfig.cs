/*
 * Holds rank reward rows, each covering a rank range through Max and Min and carrying three bonus
 * id and count pairs. The category derives from RankBonusConfigCategory and each row from
 * RankBonusConfig. Because Max and Min override base members, code that holds a base reference
 * still reaches these getters and their load on first read. Instance is stored once base.EndInit
 * has run.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodFallRankRewardConfigCategory : RankBonusConfigCategory
	{
		public static GodFallRankRewardConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodFallRankRewardConfig); } }

	    public override string ConfigFile { get { return "GodFall/GodFallRankRewardConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodFallRankRewardConfig : RankBonusConfig
    {
		protected int m_Max;
		protected int m_Min;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		/// <summary>
		/// Because this is an override, the getter runs Initialize even when it is called through a
		/// RankBonusConfig reference, so a range check on a row that has not been loaded still sees
		/// the table values.
		/// </summary>
		public override int Max {
			get { Initialize(); return m_Max; }
			protected set { m_Max = value; }
		}
		public override int Min {
			get { Initialize(); return m_Min; }
			protected set { m_Min = value; }
		}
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
		
        /// <summary>
        /// m_HasBonus is set to true here, as it is in the other rows that carry bonus id and count
        /// pairs.
        /// </summary>
        public GodFallRankRewardConfig():base()
        {
			m_HasBonus = true;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			// Both range bounds and all three pairs are set before base.Initialize is called.
			Max = QueryInt("Max");
			Min = QueryInt("Min");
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
