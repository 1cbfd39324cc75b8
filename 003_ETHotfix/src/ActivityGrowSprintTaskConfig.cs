/*
 * Binds the "Activity/ActivityGrowSprintTaskConfig" table to task rows through an
 * ActivityTaskConfigCategory subclass. The category names the row type and the file, and it sets
 * the static Instance after base.EndInit has run. Each row has five columns that override members
 * of ActivityTaskConfig (Group, No, TaskId, TaskArg, Cond) and four bonus id/amount pairs that
 * exist only on this type. The first read of any property calls Initialize, which copies every
 * column into its protected field.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityGrowSprintTaskConfigCategory : ActivityTaskConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit completes. Code that runs before that point must not read it.
	    /// </summary>
	    public static ActivityGrowSprintTaskConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityGrowSprintTaskConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityGrowSprintTaskConfig"; }
	    }

	    public override void EndInit()
		{
		    // The base step runs first, so Instance only ever points at a category whose base
		    // initialization has returned without throwing.
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityGrowSprintTaskConfig : ActivityTaskConfig
	{
		protected Int32 m_Group;
		protected Int32 m_No;
		protected Int32 m_TaskId;
		protected Int32 m_TaskArg;
		protected Int32 m_Cond;
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
		protected Int32 m_BonusId3;
		protected Int32 m_BonusNum3;
		protected Int32 m_BonusId4;
		protected Int32 m_BonusNum4;
        
        /// <summary>
        /// The five override properties let code holding an ActivityTaskConfig reference reach
        /// these columns. The bonus properties below are not overrides, so they are reachable only
        /// through this concrete type.
        /// </summary>
        public override Int32 Group { get { Initialize(); return this.m_Group; } protected set {this.m_Group = value; } }
        public override Int32 No { get { Initialize(); return this.m_No; } protected set {this.m_No = value; } }
        public override Int32 TaskId { get { Initialize(); return this.m_TaskId; } protected set {this.m_TaskId = value; } }
        public override Int32 TaskArg { get { Initialize(); return this.m_TaskArg; } protected set {this.m_TaskArg = value; } }
        public override Int32 Cond { get { Initialize(); return this.m_Cond; } protected set {this.m_Cond = value; } }
        /// <summary>
        /// BonusIdN and BonusNumN pair up by their shared suffix. For example, BonusId2 and
        /// BonusNum2 come from the columns "BonusId2" and "BonusNum2".
        /// </summary>
        public Int32 BonusId1 { get { Initialize(); return this.m_BonusId1; } protected set {this.m_BonusId1 = value; } }
        public Int32 BonusNum1 { get { Initialize(); return this.m_BonusNum1; } protected set {this.m_BonusNum1 = value; } }
        public Int32 BonusId2 { get { Initialize(); return this.m_BonusId2; } protected set {this.m_BonusId2 = value; } }
        public Int32 BonusNum2 { get { Initialize(); return this.m_BonusNum2; } protected set {this.m_BonusNum2 = value; } }
        public Int32 BonusId3 { get { Initialize(); return this.m_BonusId3; } protected set {this.m_BonusId3 = value; } }
        public Int32 BonusNum3 { get { Initialize(); return this.m_BonusNum3; } protected set {this.m_BonusNum3 = value; } }
        public Int32 BonusId4 { get { Initialize(); return this.m_BonusId4; } protected set {this.m_BonusId4 = value; } }
        public Int32 BonusNum4 { get { Initialize(); return this.m_BonusNum4; } protected set {this.m_BonusNum4 = value; } }
        
        public ActivityGrowSprintTaskConfig()
        {
            // Sets the inherited bonus flag for every row of this type as soon as the row is
            // constructed.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Acts as the guard that makes repeated getter calls cheap. After the first full load,
            // each call returns false at this point.
            if(this.m_Initialized)
            {
                return false;
            }

            // Assigns through the protected setters, which write the fields without calling
            // Initialize again. This lets the thirteen reads run straight through.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.TaskId = this.QueryInt("TaskId");
            this.TaskArg = this.QueryInt("TaskArg");
            this.Cond = this.QueryInt("Cond");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");
            // Runs only after all thirteen columns are stored, and this method returns whatever it
            // returns.
            return base.Initialize();
        }
	}
}
