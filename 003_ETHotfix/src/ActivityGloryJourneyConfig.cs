/*
 * Turns the "Activity/ActivityGloryJourneyConfig" table into typed rows. The category reports the
 * row type and the file, and it publishes itself through the static Instance once base.EndInit
 * finishes. Each row fills its nine integer columns on the first property read, because every
 * getter calls Initialize before it returns its field. Once m_Initialized is true, Initialize
 * returns false without reading the columns again.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityGloryJourneyConfigCategory : ActivityConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit runs. It is assigned only after base.EndInit returns, so any
	    /// code that reads it during the base step still sees the earlier value.
	    /// </summary>
	    public static ActivityGloryJourneyConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityGloryJourneyConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityGloryJourneyConfig"; }
	    }

	    public override void EndInit()
		{
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityGloryJourneyConfig : ActivityConfig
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
        /// Each getter calls Initialize before it returns its field, but each setter writes the
        /// field directly. Because the setters never call Initialize, the assignments inside
        /// Initialize cannot recurse back into it.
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
        
        public ActivityGloryJourneyConfig()
        {
            // Sets the inherited flag on every row of this type at construction, before any column
            // has been read.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            if(this.m_Initialized)
            {
                return false;
            }

            // Each column is looked up by its literal name, so renaming a column in the table
            // means changing the matching string here.
            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            // Runs only after all nine columns are assigned, and its result becomes the return
            // value of this method.
            return base.Initialize();
        }
	}
}
