/*
 * Holds one row of the 1150 new-hero supply table: Loops, No, Cond and Worth override base
 * members, and three bonus id/count pairs are added. Every getter calls Initialize before it
 * returns. The first property read on a row not yet initialized thus loads all ten columns through
 * QueryInt. Later reads just return the stored fields.
 */
using ETModel;

namespace ETHotfix
{
    public class ThemeNewHeroSupplyConfig_1150 : ThemeConfig
    {
        protected int m_Loops;
        public override int Loops { get { Initialize(); return m_Loops; } protected set => m_Loops = value; }

        protected int m_No;
        public override int No { get { Initialize(); return m_No; } protected set => m_No = value; }

        protected int m_Cond;
        public override int Cond { get { Initialize(); return m_Cond; } protected set => m_Cond = value; }

        protected int m_Worth;
        public override int Worth { get { Initialize(); return m_Worth; } protected set => m_Worth = value; }

        protected int m_BonusId1;
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }

        protected int m_BonusNum1;
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }

        protected int m_BonusId2;
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }

        protected int m_BonusNum2;
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }

        protected int m_BonusId3;
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }

        protected int m_BonusNum3;
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }

        public ThemeNewHeroSupplyConfig_1150() : base()
        {
            // The constructor sets the base bonus flag to true before any data is loaded.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // A row already marked initialized makes this return false with no new queries.
            if (m_Initialized) return false;

            // The setters store each value directly, so filling the fields here does not loop back
            // into the getters.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Worth = QueryInt("Worth");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            // Base initialization runs after every column is set, and its result is returned
            // unchanged.
            return base.Initialize();
        }
    }
}
