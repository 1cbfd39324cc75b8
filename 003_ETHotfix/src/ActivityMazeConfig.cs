/*
 * Reads the "Activity/ActivityMazeConfig" table into ActivityMazeConfig rows. The category
 * supplies the row type and the file path, and it exposes itself through the static Instance after
 * base.EndInit. Each row holds Loops, No and Cond, which override ActivityConfig members, plus
 * three bonus id/amount pairs. Any getter calls Initialize first, and the first such call loads
 * all nine integer columns.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityMazeConfigCategory : ActivityConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit has run. It is assigned after the base call, not before it.
	    /// </summary>
	    public static ActivityMazeConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityMazeConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityMazeConfig"; }
	    }

	    public override void EndInit()
		{
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityMazeConfig : ActivityConfig
	{
		protected Int32 m_Loops;
		protected Int32 m_No;
		protected Int32 m_Cond;
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
		protected Int32 m_BonusId3;
		protected Int32 m_BonusNum3;
        
        /// <summary>
        /// Reading any property triggers the full column load on first use. The setter stores the
        /// value directly, so the loads inside Initialize do not re-enter it.
        /// </summary>
        public override Int32 Loops { get { Initialize(); return this.m_Loops; } protected set {this.m_Loops = value; } }
        public override Int32 No { get { Initialize(); return this.m_No; } protected set {this.m_No = value; } }
        public override Int32 Cond { get { Initialize(); return this.m_Cond; } protected set {this.m_Cond = value; } }
        public Int32 BonusId1 { get { Initialize(); return this.m_BonusId1; } protected set {this.m_BonusId1 = value; } }
        public Int32 BonusNum1 { get { Initialize(); return this.m_BonusNum1; } protected set {this.m_BonusNum1 = value; } }
        public Int32 BonusId2 { get { Initialize(); return this.m_BonusId2; } protected set {this.m_BonusId2 = value; } }
        public Int32 BonusNum2 { get { Initialize(); return this.m_BonusNum2; } protected set {this.m_BonusNum2 = value; } }
        public Int32 BonusId3 { get { Initialize(); return this.m_BonusId3; } protected set {this.m_BonusId3 = value; } }
        public Int32 BonusNum3 { get { Initialize(); return this.m_BonusNum3; } protected set {this.m_BonusNum3 = value; } }
        
        public ActivityMazeConfig()
        {
            // Sets the inherited flag for every row of this type at construction.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // When m_Initialized is already true, the method returns false and keeps the stored
            // values.
            if(this.m_Initialized)
            {
                return false;
            }

            // Columns are fetched by literal name. A column renamed in the table must be renamed
            // in the matching string.
            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            // Called only after all nine fields are set, and its result is passed straight back to
            // the caller.
            return base.Initialize();
        }
	}
}
