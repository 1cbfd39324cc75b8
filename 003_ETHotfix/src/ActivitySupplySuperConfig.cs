/*
 * Maps one table row into typed activity values: Loops, No and Cond override ActivityConfig
 * members, while BonusId1 and BonusNum1 exist only on this type. Every getter calls Initialize
 * first, so the columns are read on first access rather than at construction.
 */
namespace ETHotfix
{
    public class ActivitySupplySuperConfig : ActivityConfig
    {
        protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_BonusId1;
        protected int m_BonusNum1;

        public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public ActivitySupplySuperConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Setters write the fields directly and never call Initialize, so filling them below
            // cannot re-enter this method.
            if (m_Initialized == true)
                return false;

            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");

            return base.Initialize();
        }
    }
}
