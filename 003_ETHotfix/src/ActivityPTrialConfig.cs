/*
 * Loads the "Activity/ActivityPTrialConfig" table into ActivityPTrialConfig rows. The category
 * supplies the row type and the file path, and it publishes itself through the static Instance
 * after base.EndInit. Each row holds Loops, No and Cond as ActivityConfig overrides and three
 * bonus id/amount pairs. Any property read calls Initialize first, and the first such call fills
 * all nine integer fields.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityPTrialConfigCategory : ActivityConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit runs, then refers to this category.
	    /// </summary>
	    public static ActivityPTrialConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityPTrialConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityPTrialConfig"; }
	    }

	    public override void EndInit()
		{
		    base.EndInit();
            // Assigned after base.EndInit, so a failure in the base step leaves the earlier value
            // in place.
            Instance = this;
		}
	}

	public class ActivityPTrialConfig : ActivityConfig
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
        /// The getter triggers the one-time load, while the setter stores straight into the field
        /// without calling Initialize.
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
        
        public ActivityPTrialConfig()
        {
            // Marks every row of this type as bonus-bearing before any column is loaded.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Returns false without reloading once m_Initialized is already true.
            if(this.m_Initialized)
            {
                return false;
            }

            // Columns are read by literal name, so a header renamed in the table must be changed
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
            // Called only when all nine fields hold table values, and it supplies this method's
            // result.
            return base.Initialize();
        }
	}
}
