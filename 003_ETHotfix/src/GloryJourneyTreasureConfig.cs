/*
 * Loads the rows of a treasure reward table and exposes each row as three bonus slots, each with a
 * type, an id and a count. The category object stores itself in a static field when its EndInit
 * runs. Each row fills all of its fields together, by querying named columns, the first time any
 * of its properties is read.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GloryJourneyTreasureConfigCategory : ACategory<GloryJourneyTreasureConfig>
	{
		public static GloryJourneyTreasureConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GloryJourneyTreasureConfig); } }

	    public override string ConfigFile { get { return "GloryJourney/GloryJourneyTreasureConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            // Instance is assigned only after base.EndInit returns, so it stays null until then,
            // and a later EndInit on another category object would replace it.
            Instance = this;
        }
    }

    public class GloryJourneyTreasureConfig : IConfig
    {
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected ETModel.ItemType m_BonusType2;
		protected int m_BonusNum2;
		protected int m_BonusId2;
		protected ETModel.ItemType m_BonusType3;
		protected int m_BonusNum3;
		protected int m_BonusId3;
		/// <summary>
		/// Every getter calls Initialize before returning its field, so reading any one slot loads
		/// all nine columns of the row.
		/// </summary>
		public ETModel.ItemType BonusType1 {
			get { Initialize(); return m_BonusType1; }
			protected set { m_BonusType1 = value; }
		}
		public int BonusNum1 {
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId1 {
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public ETModel.ItemType BonusType2 {
			get { Initialize(); return m_BonusType2; }
			protected set { m_BonusType2 = value; }
		}
		public int BonusNum2 {
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		public int BonusId2 {
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		public ETModel.ItemType BonusType3 {
			get { Initialize(); return m_BonusType3; }
			protected set { m_BonusType3 = value; }
		}
		public int BonusNum3 {
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		public int BonusId3 {
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
        public GloryJourneyTreasureConfig():base()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false without reading again when m_Initialized is already true. This class never
		/// sets that flag itself, so loading only once depends on base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			// These assignments go through the protected setters, which write the fields directly
			// and do not call Initialize again. The slot types use QueryEnum, so those columns are
			// read as ItemType values.
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			BonusType2 = QueryEnum<ETModel.ItemType>("BonusType2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId2 = QueryInt("BonusId2");
			BonusType3 = QueryEnum<ETModel.ItemType>("BonusType3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId3 = QueryInt("BonusId3");

            return base.Initialize();
		}
    }
}
