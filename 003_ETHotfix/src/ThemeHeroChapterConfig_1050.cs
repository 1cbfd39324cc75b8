/*
 * Defines a second chapter row type with the same sixteen columns as ThemeHeroChapterConfig, plus
 * a category bound to the separate resource Theme/ThemeHeroChapterConfig_1050. Rows fill
 * themselves on first property access. Initialize reads each column by name through the inherited
 * query helpers and then defers to base.Initialize. The category becomes reachable through its
 * static Instance once its base EndInit has completed.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class ThemeHeroChapterConfig_1050 : ThemeChapterConfig
	{
		protected int m_Chapter;
		protected int m_Level;
		protected int m_No;
		protected string m_Name;
		protected int m_Map;
		protected int m_PlotId;
		protected int m_PlotId2;
		protected bool m_Repeat;
		protected int m_Delay;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_PvpId;

        /// <summary>
        /// Every getter calls Initialize before returning its field, so even a single read loads
        /// the whole row.
        /// </summary>
        public override int Chapter { get { Initialize(); return m_Chapter; } protected set { m_Chapter = value; } }
        public override int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public override int Map { get { Initialize(); return m_Map; } protected set { m_Map = value; } }
        public override int PlotId { get { Initialize(); return m_PlotId; } protected set { m_PlotId = value; } }
        public override int PlotId2 { get { Initialize(); return m_PlotId2; } protected set { m_PlotId2 = value; } }
        public override bool Repeat { get { Initialize(); return m_Repeat; } protected set { m_Repeat = value; } }
        public override int Delay { get { Initialize(); return m_Delay; } protected set { m_Delay = value; } }
        /// <summary>
        /// The six bonus properties are new members, not overrides, so they are visible only
        /// through ThemeHeroChapterConfig_1050 and not through ThemeChapterConfig.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
        public override int PvpId { get { Initialize(); return m_PvpId; } protected set { m_PvpId = value; } }

        public ThemeHeroChapterConfig_1050() : base()
        {
			// Sets the inherited bonus flag during construction, before any column is queried.
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // m_Initialized is never set in this class. Until it is set, each getter call repeats
            // all sixteen queries.
            if (m_Initialized) return false;

            // The protected setters bypass Initialize, so these writes do not re-enter this
            // method.
            Chapter = QueryInt("Chapter");
            Level = QueryInt("Level");
            No = QueryInt("No");
            Name = QueryString("Name");
            Map = QueryInt("Map");
            PlotId = QueryInt("PlotId");
            PlotId2 = QueryInt("PlotId2");
            // Repeat is read with QueryBoolean; the other fifteen columns are read with QueryInt
            // or QueryString.
            Repeat = QueryBoolean("Repeat");
            Delay = QueryInt("Delay");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            PvpId = QueryInt("PvpId");

            // The return value is false when the row was already filled and otherwise comes from
            // the base. Property getters discard it.
            return base.Initialize();
        }
    }

    [Config(-1073741568)]
    public class ThemeHeroChapterConfig_1050Category : ThemeChapterConfigCategory
	{
    	/// <summary>
    	/// This is null before EndInit, and it is overwritten if another instance of this category
    	/// runs EndInit.
    	/// </summary>
    	public static ThemeHeroChapterConfig_1050Category Instance = null;

        public override Type ConfigType { get { return typeof(ThemeHeroChapterConfig_1050); } }
        public override string ConfigFile { get{ return "Theme/ThemeHeroChapterConfig_1050"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
	}
}
