/*
 * Holds one lazily filled gift-task row type, plus the category that loads rows of
 * ThemeGiftTaskConfig_3 from the Theme/ThemeGiftTaskConfig_3 resource. Every getter calls
 * Initialize first. On the first call, Initialize copies ten named columns into the fields through
 * the inherited query helpers and then returns what base.Initialize returns. The category
 * publishes itself through a static Instance only after its base EndInit has finished.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class ThemeGiftTaskConfig_2 : ThemeTaskConfig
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
        /// These bonus properties are declared here, not overridden, so code holding only a
        /// ThemeTaskConfig reference cannot read them without the concrete type.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ThemeGiftTaskConfig_2() : base()
        {
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // This class never sets m_Initialized itself; once it is set, the getters skip every
            // query and the early return yields false.
            if (m_Initialized) return false;

            // The protected setters write fields directly and never call Initialize, so these
            // assignments cannot recurse. Reading any getter here before m_Initialized is set
            // would recurse.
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

    [Config(-1073741568)]
    public class ThemeGiftTaskConfig_3Category : ThemeTaskConfigCategory
	{
    	/// <summary>
    	/// This stays null until EndInit runs. If base.EndInit throws, it is never assigned.
    	/// </summary>
    	public static ThemeGiftTaskConfig_3Category Instance = null;

        public override Type ConfigType { get { return typeof(ThemeGiftTaskConfig_3); } }
        public override string ConfigFile { get{ return "Theme/ThemeGiftTaskConfig_3"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
	}
}
