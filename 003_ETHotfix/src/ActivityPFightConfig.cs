/*
 * Reads the "Activity/ActivityPFightConfig" table into ActivityPFightConfig rows. The category
 * names the row type and the file path, and it exposes itself through the static Instance once
 * base.EndInit returns. Each row keeps Loops, No and Cond as overrides of ActivityConfig members,
 * plus three bonus id/amount pairs. The first property read calls Initialize, which fills all nine
 * integer fields.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityPFightConfigCategory : ActivityConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit runs. Nothing in the category assigns it earlier.
	    /// </summary>
	    public static ActivityPFightConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityPFightConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityPFightConfig"; }
	    }

	    public override void EndInit()
		{
		    // The base step comes before publishing Instance, so a failure there leaves Instance
		    // unassigned.
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityPFightConfig : ActivityConfig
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
        /// The getter loads the whole row on first use. The setter writes only the field, which
        /// keeps Initialize from calling itself.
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
        
        public ActivityPFightConfig()
        {
            // Sets the inherited flag for every row of this type at construction time.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Returns false once m_Initialized is true and leaves the loaded values untouched.
            if(this.m_Initialized)
            {
                return false;
            }

            // Each column name is a string literal that must match the table header exactly.
            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            // Called after all nine columns are stored, and its return value is passed back
            // unchanged.
            return base.Initialize();
        }
	}
}
