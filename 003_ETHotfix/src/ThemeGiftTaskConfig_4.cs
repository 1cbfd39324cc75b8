/*
 * Defines the gift-task row type that ThemeGiftTaskConfig_4Category names as its ConfigType. Its
 * getters call Initialize, which on the first pass fills ten fields from named columns through the
 * inherited query helpers and then hands off to base.Initialize. After that pass, reads return the
 * stored values without querying again.
 */
using ETModel;

namespace ETHotfix
{
    public class ThemeGiftTaskConfig_4 : ThemeTaskConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        /// <summary>
        /// Unlike Group, No, Cond and Icon, these are new members and not overrides, so they are
        /// reachable only through this concrete type.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ThemeGiftTaskConfig_4() : base()
        {
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // Every later getter call ends here once m_Initialized is set; that flag is never set
            // in this class.
            if (m_Initialized) return false;

            // The assignments use setters that skip Initialize, which keeps the fill from
            // re-entering itself.
            Group = QueryInt("Group");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Icon = QueryString("Icon");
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
