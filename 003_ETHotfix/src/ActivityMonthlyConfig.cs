/*
 * Loads the "Activity/ActivityMonthlyConfig" table into rows that mix integer and string columns.
 * The category gives the row type and the file path, and it publishes itself through the static
 * Instance after base.EndInit. Eleven properties override ActivityConfig members. UnitUpPackType
 * and the three bonus pairs exist only on this type. Every getter calls Initialize first, so the
 * first property read fills all eighteen fields through QueryInt or QueryString.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ActivityMonthlyConfigCategory : ActivityConfigCategory
	{
	    /// <summary>
	    /// Holds null until EndInit runs, and it is assigned only after base.EndInit returns.
	    /// </summary>
	    public static ActivityMonthlyConfigCategory Instance;

	    public override Type ConfigType
	    {
	        get { return typeof(ActivityMonthlyConfig); }
	    }

	    public override string ConfigFile
	    {
	        get { return "Activity/ActivityMonthlyConfig"; }
	    }

	    public override void EndInit()
		{
		    base.EndInit();
            Instance = this;
		}
	}

	public class ActivityMonthlyConfig : ActivityConfig
	{
		/// <summary>
		/// The String fields (Product, Tips, Name, Icon) start as null until Initialize assigns
		/// them from the table. The Int32 fields start at zero.
		/// </summary>
		protected Int32 m_Sort;
		protected Int32 m_No;
		protected Int32 m_Cond;
		protected Int32 m_UnlockType;
		protected Int32 m_UnlockValue;
		protected String m_Product;
		protected Int32 m_Price;
		protected Int32 m_Worth;
		protected String m_Tips;
		protected String m_Name;
		protected String m_Icon;
		protected Int32 m_UnitUpPackType;
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
		protected Int32 m_BonusId3;
		protected Int32 m_BonusNum3;
        
        /// <summary>
        /// Code holding an ActivityConfig reference sees Sort, No, Cond, UnlockType, UnlockValue,
        /// Product, Price, Worth, Tips, Name and Icon through these overrides. It needs this
        /// concrete type for UnitUpPackType and the bonus columns.
        /// </summary>
        public override Int32 Sort { get { Initialize(); return this.m_Sort; } protected set {this.m_Sort = value; } }
        public override Int32 No { get { Initialize(); return this.m_No; } protected set {this.m_No = value; } }
        public override Int32 Cond { get { Initialize(); return this.m_Cond; } protected set {this.m_Cond = value; } }
        public override Int32 UnlockType { get { Initialize(); return this.m_UnlockType; } protected set {this.m_UnlockType = value; } }
        public override Int32 UnlockValue { get { Initialize(); return this.m_UnlockValue; } protected set {this.m_UnlockValue = value; } }
        public override String Product { get { Initialize(); return this.m_Product; } protected set {this.m_Product = value; } }
        public override Int32 Price { get { Initialize(); return this.m_Price; } protected set {this.m_Price = value; } }
        public override Int32 Worth { get { Initialize(); return this.m_Worth; } protected set {this.m_Worth = value; } }
        public override String Tips { get { Initialize(); return this.m_Tips; } protected set {this.m_Tips = value; } }
        public override String Name { get { Initialize(); return this.m_Name; } protected set {this.m_Name = value; } }
        public override String Icon { get { Initialize(); return this.m_Icon; } protected set {this.m_Icon = value; } }
        /// <summary>
        /// Declared without override, so it is read only through an ActivityMonthlyConfig
        /// reference.
        /// </summary>
        public Int32 UnitUpPackType { get { Initialize(); return this.m_UnitUpPackType; } protected set {this.m_UnitUpPackType = value; } }
        public Int32 BonusId1 { get { Initialize(); return this.m_BonusId1; } protected set {this.m_BonusId1 = value; } }
        public Int32 BonusNum1 { get { Initialize(); return this.m_BonusNum1; } protected set {this.m_BonusNum1 = value; } }
        public Int32 BonusId2 { get { Initialize(); return this.m_BonusId2; } protected set {this.m_BonusId2 = value; } }
        public Int32 BonusNum2 { get { Initialize(); return this.m_BonusNum2; } protected set {this.m_BonusNum2 = value; } }
        public Int32 BonusId3 { get { Initialize(); return this.m_BonusId3; } protected set {this.m_BonusId3 = value; } }
        public Int32 BonusNum3 { get { Initialize(); return this.m_BonusNum3; } protected set {this.m_BonusNum3 = value; } }
        
        public ActivityMonthlyConfig()
        {
            // Marks every row of this type as carrying a bonus. The flag is set before any column
            // is loaded.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Once m_Initialized is true, the method returns false and the fields keep their
            // loaded values.
            if(this.m_Initialized)
            {
                return false;
            }

            // Each assignment goes through a protected setter that writes the field directly.
            // Because the setter never calls Initialize, the sequence does not recurse.
            this.Sort = this.QueryInt("Sort");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            // Product, Tips, Name and Icon are read with QueryString and the other columns with
            // QueryInt. A column that changes type in the table needs the matching Query call
            // changed here.
            this.Product = this.QueryString("Product");
            this.Price = this.QueryInt("Price");
            this.Worth = this.QueryInt("Worth");
            this.Tips = this.QueryString("Tips");
            this.Name = this.QueryString("Name");
            this.Icon = this.QueryString("Icon");
            this.UnitUpPackType = this.QueryInt("UnitUpPackType");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            // Runs last, after all eighteen columns are stored, and its result is returned
            // unchanged.
            return base.Initialize();
        }
	}
}
