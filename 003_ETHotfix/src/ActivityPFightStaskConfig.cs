/*
 * Binds the "Activity/ActivityPFightStaskConfig" table to ActivityTaskConfig rows. The category
 * names the row type and the file, and it sets Instance after base.EndInit. Each row holds No and
 * Cond as overrides plus two bonus id/amount pairs. The first getter call runs Initialize, which
 * loads all six integer columns.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityPFightStaskConfigCategory : ActivityTaskConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit has finished its base call.
	    /// </summary>
	    public static ActivityPFightStaskConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityPFightStaskConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityPFightStaskConfig"; }
	    }

	    public override void EndInit()
		{
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityPFightStaskConfig : ActivityTaskConfig
	{
		protected Int32 m_No;
		protected Int32 m_Cond;
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
        
        /// <summary>
        /// Only No and Cond override ActivityTaskConfig members. The two bonus pairs are reachable
        /// through this concrete type alone.
        /// </summary>
        public override Int32 No { get { Initialize(); return this.m_No; } protected set {this.m_No = value; } }
        public override Int32 Cond { get { Initialize(); return this.m_Cond; } protected set {this.m_Cond = value; } }
        public Int32 BonusId1 { get { Initialize(); return this.m_BonusId1; } protected set {this.m_BonusId1 = value; } }
        public Int32 BonusNum1 { get { Initialize(); return this.m_BonusNum1; } protected set {this.m_BonusNum1 = value; } }
        public Int32 BonusId2 { get { Initialize(); return this.m_BonusId2; } protected set {this.m_BonusId2 = value; } }
        public Int32 BonusNum2 { get { Initialize(); return this.m_BonusNum2; } protected set {this.m_BonusNum2 = value; } }
        
        public ActivityPFightStaskConfig()
        {
            // Sets the inherited bonus flag for every row of this type on construction.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // After the first load, each getter call returns false at this point instead of
            // reading the table again.
            if(this.m_Initialized)
            {
                return false;
            }

            // The setters write fields without calling Initialize, so these six reads run once, in
            // order.
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            // Runs after the six columns are stored, and its result is returned.
            return base.Initialize();
        }
	}
}
