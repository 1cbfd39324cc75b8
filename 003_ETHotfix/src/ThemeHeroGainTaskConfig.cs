/*
 * Defines a lazily filled hero-gain task row with ten integer columns, plus the category that
 * loads it from Theme/ThemeHeroGainTaskConfig. The first property read calls Initialize, which
 * fetches No, TaskId, Cond, TaskArg and three bonus pairs through QueryInt and then hands off to
 * base.Initialize. The category's static Instance is assigned only after its base EndInit
 * completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class ThemeHeroGainTaskConfig : ThemeTaskConfig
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
        /// No, TaskId, Cond and TaskArg override ThemeTaskConfig members, so base-typed callers see
        /// the lazily loaded values. The bonus pairs are declared only on this class.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ThemeHeroGainTaskConfig() : base()
        {
			// Sets the inherited bonus flag for every row of this type.
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // m_Initialized is not set in this class. Once it is set, this returns false and no
            // column is queried again.
            if (m_Initialized) return false;

            // The setters write fields directly without calling Initialize, so these ten
            // assignments do not recurse.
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

            // The base is called last, after every field has been filled.
            return base.Initialize();
        }
    }

    [Config(-1073741568)]
    public class ThemeHeroGainTaskConfigCategory : ThemeTaskConfigCategory
	{
    	/// <summary>
    	/// This is null until EndInit runs, and a later EndInit on another instance replaces it.
    	/// </summary>
    	public static ThemeHeroGainTaskConfigCategory Instance = null;

        public override Type ConfigType { get { return typeof(ThemeHeroGainTaskConfig); } }
        public override string ConfigFile { get{ return "Theme/ThemeHeroGainTaskConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
	}
}
