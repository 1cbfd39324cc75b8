/*
 * Defines a further hero-gain task row of ten integer columns, and the category that loads it from
 * Theme/ThemeHeroGainTaskConfig_04. Rows fill on first access: any getter calls Initialize, which
 * reads each column by name through QueryInt and then returns what base.Initialize returns. The
 * category stores itself in a static Instance only once base.EndInit has returned, so the
 * reference is null during loading.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class ThemeHeroGainTaskConfig_04 : ThemeTaskConfig
	{
		protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

        /// <summary>
        /// These four override ThemeTaskConfig members, so base-typed code receives the lazily
        /// loaded values.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
        /// <summary>
        /// The bonus pairs are new members that are reachable only through the concrete
        /// ThemeHeroGainTaskConfig_04 type.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ThemeHeroGainTaskConfig_04() : base()
        {
			// Sets the inherited bonus flag for every row of this type at construction.
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // m_Initialized is never set in this class. Once it is set, the getters return cached
            // fields and this returns false.
            if (m_Initialized) return false;

            // The protected setters write straight to the fields, so these assignments do not
            // recurse into Initialize.
            No = QueryInt("No");
            TaskId = QueryInt("TaskId");
            Cond = QueryInt("Cond");
            TaskArg = QueryInt("TaskArg");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            // The base runs only after all ten fields hold their column values.
            return base.Initialize();
        }
    }

    [Config(-1073741568)]
    public class ThemeHeroGainTaskConfig_04Category : ThemeTaskConfigCategory
	{
    	/// <summary>
    	/// This stays null until EndInit runs. If base.EndInit throws, it is never assigned.
    	/// </summary>
    	public static ThemeHeroGainTaskConfig_04Category Instance = null;

        public override Type ConfigType { get { return typeof(ThemeHeroGainTaskConfig_04); } }
        public override string ConfigFile { get{ return "Theme/ThemeHeroGainTaskConfig_04"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
	}
}
