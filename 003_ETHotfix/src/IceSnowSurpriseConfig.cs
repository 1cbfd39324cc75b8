/*
 * Lazily loads one theme configuration row. Every property getter first calls Initialize, which on
 * its first effective run reads each column by name through QueryInt or QueryString, then hands
 * off to the base class. Once m_Initialized is set, later calls return false at once.
 */
using Breath.DB.Structure;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    public class IceSnowSurpriseConfig : ThemeConfig
    {
        #region protected
        protected int m_Loops;
        protected int m_No;
        protected int m_Quality;
        protected int m_GameSys;
        protected int m_Rate;
        protected string m_Name;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        #endregion

        #region public
        /// <summary>
        /// Getters trigger loading, but setters only assign the field, so Initialize can use them
        /// without re-entering itself.
        /// </summary>
        public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public int Quality { get { Initialize(); return m_Quality; } protected set { m_Quality = value; } }
        public int GameSys { get { Initialize(); return m_GameSys; } protected set { m_GameSys = value; } }
        public int Rate { get { Initialize(); return m_Rate; } protected set { m_Rate = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        #endregion

        public IceSnowSurpriseConfig() 
        {
            // Sets the inherited bonus flag at construction, before any property read can trigger
            // Initialize.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
                return false;

            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Quality = QueryInt("Quality");
            GameSys = QueryInt("GameSys");
            Rate = QueryInt("Rate");
            Name = QueryString("Name");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");

            // The fields above are filled before the base runs, and its result becomes this
            // method's result.
            return base.Initialize();
        }
    }
}
