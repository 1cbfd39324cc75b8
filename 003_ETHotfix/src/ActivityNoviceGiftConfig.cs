/*
 * Maps the "Activity/ActivityNoviceGiftConfig" table onto rows that have integer, string and
 * Boolean columns. The category reports the row type and the file path, and it sets the static
 * Instance after base.EndInit. Eight properties override ActivityConfig members. The bonus columns
 * are declared here only: six id/amount slots, with a Seed column for slots 2 through 5. Every
 * getter calls Initialize first, so the first read of any property loads all twenty-four columns.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityNoviceGiftConfigCategory : ActivityConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit has run. It is assigned after the base call so that the base
	    /// step finishes first.
	    /// </summary>
	    public static ActivityNoviceGiftConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityNoviceGiftConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityNoviceGiftConfig"; }
	    }

	    public override void EndInit()
		{
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityNoviceGiftConfig : ActivityConfig
	{
		protected Int32 m_Loops;
		protected Int32 m_No;
		protected Int32 m_Cond;
		/// <summary>
		/// Product and Name stay null, IsSpecial false, and the integer fields zero until
		/// Initialize assigns them.
		/// </summary>
		protected String m_Product;
		protected Int32 m_Price;
		protected Int32 m_Worth;
		protected Boolean m_IsSpecial;
		protected String m_Name;
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
		/// <summary>
		/// Seed columns sit beside bonus slots 2 to 5 only. Slot 1 and slot 6 have no Seed field,
		/// so code looping over the slots must treat those two differently.
		/// </summary>
		protected Int32 m_Seed2;
		protected Int32 m_BonusId3;
		protected Int32 m_BonusNum3;
		protected Int32 m_Seed3;
		protected Int32 m_BonusId4;
		protected Int32 m_BonusNum4;
		protected Int32 m_Seed4;
		protected Int32 m_BonusId5;
		protected Int32 m_BonusNum5;
		protected Int32 m_Seed5;
		protected Int32 m_BonusId6;
		protected Int32 m_BonusNum6;
        
        /// <summary>
        /// These overrides expose Loops, No, Cond, Product, Price, Worth, IsSpecial and Name to
        /// code holding an ActivityConfig. The bonus and Seed properties below need this concrete
        /// type.
        /// </summary>
        public override Int32 Loops { get { Initialize(); return this.m_Loops; } protected set {this.m_Loops = value; } }
        public override Int32 No { get { Initialize(); return this.m_No; } protected set {this.m_No = value; } }
        public override Int32 Cond { get { Initialize(); return this.m_Cond; } protected set {this.m_Cond = value; } }
        public override String Product { get { Initialize(); return this.m_Product; } protected set {this.m_Product = value; } }
        public override Int32 Price { get { Initialize(); return this.m_Price; } protected set {this.m_Price = value; } }
        public override Int32 Worth { get { Initialize(); return this.m_Worth; } protected set {this.m_Worth = value; } }
        /// <summary>
        /// Reads the single Boolean column of the row. It is filled by QueryBoolean, not QueryInt.
        /// </summary>
        public override Boolean IsSpecial { get { Initialize(); return this.m_IsSpecial; } protected set {this.m_IsSpecial = value; } }
        public override String Name { get { Initialize(); return this.m_Name; } protected set {this.m_Name = value; } }
        public Int32 BonusId1 { get { Initialize(); return this.m_BonusId1; } protected set {this.m_BonusId1 = value; } }
        public Int32 BonusNum1 { get { Initialize(); return this.m_BonusNum1; } protected set {this.m_BonusNum1 = value; } }
        public Int32 BonusId2 { get { Initialize(); return this.m_BonusId2; } protected set {this.m_BonusId2 = value; } }
        public Int32 BonusNum2 { get { Initialize(); return this.m_BonusNum2; } protected set {this.m_BonusNum2 = value; } }
        /// <summary>
        /// Seed2 belongs with BonusId2 and BonusNum2 by its shared suffix. Seed3, Seed4 and Seed5
        /// follow the same pattern.
        /// </summary>
        public Int32 Seed2 { get { Initialize(); return this.m_Seed2; } protected set {this.m_Seed2 = value; } }
        public Int32 BonusId3 { get { Initialize(); return this.m_BonusId3; } protected set {this.m_BonusId3 = value; } }
        public Int32 BonusNum3 { get { Initialize(); return this.m_BonusNum3; } protected set {this.m_BonusNum3 = value; } }
        public Int32 Seed3 { get { Initialize(); return this.m_Seed3; } protected set {this.m_Seed3 = value; } }
        public Int32 BonusId4 { get { Initialize(); return this.m_BonusId4; } protected set {this.m_BonusId4 = value; } }
        public Int32 BonusNum4 { get { Initialize(); return this.m_BonusNum4; } protected set {this.m_BonusNum4 = value; } }
        public Int32 Seed4 { get { Initialize(); return this.m_Seed4; } protected set {this.m_Seed4 = value; } }
        public Int32 BonusId5 { get { Initialize(); return this.m_BonusId5; } protected set {this.m_BonusId5 = value; } }
        public Int32 BonusNum5 { get { Initialize(); return this.m_BonusNum5; } protected set {this.m_BonusNum5 = value; } }
        public Int32 Seed5 { get { Initialize(); return this.m_Seed5; } protected set {this.m_Seed5 = value; } }
        public Int32 BonusId6 { get { Initialize(); return this.m_BonusId6; } protected set {this.m_BonusId6 = value; } }
        public Int32 BonusNum6 { get { Initialize(); return this.m_BonusNum6; } protected set {this.m_BonusNum6 = value; } }
        
        public ActivityNoviceGiftConfig()
        {
            // Sets the inherited bonus flag for every row of this type when the row is built.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Later getter calls return false here, so the twenty-four table reads happen at most
            // once per row while the flag stays true.
            if(this.m_Initialized)
            {
                return false;
            }

            // Values go through protected setters that skip Initialize, which lets these
            // assignments run without re-entering this method.
            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Product = this.QueryString("Product");
            this.Price = this.QueryInt("Price");
            this.Worth = this.QueryInt("Worth");
            // IsSpecial is the only column read with QueryBoolean. Product and Name use
            // QueryString, and every other column uses QueryInt.
            this.IsSpecial = this.QueryBoolean("IsSpecial");
            this.Name = this.QueryString("Name");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            // Each Seed column is read right after the bonus pair it shares a number with, so the
            // order here follows the slot order of the table.
            this.Seed2 = this.QueryInt("Seed2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.Seed3 = this.QueryInt("Seed3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");
            this.Seed4 = this.QueryInt("Seed4");
            this.BonusId5 = this.QueryInt("BonusId5");
            this.BonusNum5 = this.QueryInt("BonusNum5");
            this.Seed5 = this.QueryInt("Seed5");
            this.BonusId6 = this.QueryInt("BonusId6");
            this.BonusNum6 = this.QueryInt("BonusNum6");
            // Runs only after every column is stored, and its result is what this method returns.
            return base.Initialize();
        }
	}
}
