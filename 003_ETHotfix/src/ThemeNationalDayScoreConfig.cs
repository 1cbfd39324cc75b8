/*
 * Holds one row of a theme table with Loops, No, Group, Weight and MinDraw columns. Every getter
 * calls Initialize before returning its field, so reading any property fills all five columns
 * through QueryInt unless the row is already marked initialized.
 */
using ETModel;

namespace ETHotfix
{
    public class ThemeNationalDayScoreConfig : ThemeConfig, IThemePresentConfig
    {
        protected int m_Loops;
        public override int Loops { get { Initialize(); return m_Loops; } protected set => m_Loops = value; }

        protected int m_No;
        public override int No { get { Initialize(); return m_No; } protected set => m_No = value; }

        protected int m_Group;
        public override int Group { get { Initialize(); return m_Group; } protected set => m_Group = value; }

        protected int m_Weight;
        public int Weight { get { Initialize(); return m_Weight; } protected set => m_Weight = value; }

        protected int m_MinDraw;
        public int MinDraw { get { Initialize(); return m_MinDraw; } protected set => m_MinDraw = value; }


        public ThemeNationalDayScoreConfig() : base()
        {
            // Unlike the supply rows in this table family, this row sets the base bonus flag to
            // false.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // When m_Initialized is already set, this returns false without reading any column
            // again.
            if (m_Initialized) return false;

            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Group = QueryInt("Group");
            Weight = QueryInt("Weight");
            MinDraw = QueryInt("MinDraw");

            return base.Initialize();
        }
    }
}
