/*
 * Defines the gift table. SpringGiftConfigCategory names SpringGiftConfig as its row type and
 * "Theme/SpringGiftConfig" as its source, and publishes itself through the static Instance once
 * EndInit has run. Each SpringGiftConfig row loads lazily: any getter calls Initialize, which on
 * its first run reads Loops, No, Name, Reset, Cond, Product, Price, Icon and five BonusId/BonusNum
 * pairs by column name, then defers to base.Initialize. Name, Product and Icon come from
 * QueryString, the rest from QueryInt.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The argument is the bitwise OR of bits 31, 30 and 8; since bit 31 is the int sign bit, the
	/// resulting value is negative.
	/// </summary>
	[Config((int) ((1 << 31) | (1 << 30) | (1 << 8)))]
	public class SpringGiftConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit completes; each object of this category that finishes EndInit
		/// overwrites it, so callers see the last one loaded.
		/// </summary>
		public static SpringGiftConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringGiftConfig); }
		}

		/// <summary>
		/// The source path is relative and carries no extension; resolving it is left to the base
		/// category.
		/// </summary>
		public override string ConfigFile
		{
			get { return "Theme/SpringGiftConfig"; }
		}

		/// <summary>
		/// base.EndInit runs first so Instance is published only after the base has finished; if it
		/// throws, Instance keeps its earlier value.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	/// <summary>
	/// Row type for the gift table; all its properties override ThemeConfig members except the
	/// BonusId/BonusNum pairs, which are declared only here.
	/// </summary>
	public class SpringGiftConfig: ThemeConfig
    {
		protected int m_Loops;
		public override int Loops
        {
			get { Initialize(); return  m_Loops; }
			protected set { m_Loops = value; }
		}
		
		protected int m_No;
		public override int No
        {
			get { Initialize(); return  m_No; }
			protected set { m_No = value; }
		}
		
		/// <summary>
		/// Name, like Product and Icon, is a string and stays null until Initialize has run.
		/// </summary>
		protected string m_Name;
		public override string Name
        {
			get { Initialize(); return  m_Name; }
			protected set { m_Name = value; }
		}
		
		protected int m_Reset;
		public override int Reset
        {
			get { Initialize(); return  m_Reset; }
			protected set { m_Reset = value; }
		}
		
		protected int m_Cond;
		public override int Cond
        {
			get { Initialize(); return  m_Cond; }
			protected set { m_Cond = value; }
		}
		
		protected string m_Product;
		public override string Product
        {
			get { Initialize(); return  m_Product; }
			protected set { m_Product = value; }
		}
		
		protected int m_Price;
		public override int Price
        {
			get { Initialize(); return  m_Price; }
			protected set { m_Price = value; }
		}
		
		protected string m_Icon;
		public override string Icon
        {
			get { Initialize(); return  m_Icon; }
			protected set { m_Icon = value; }
		}
		
		protected int m_BonusId1;
		public int BonusId1
        {
			get { Initialize(); return  m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
        {
			get { Initialize(); return  m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
        {
			get { Initialize(); return  m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
        {
			get { Initialize(); return  m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
        {
			get { Initialize(); return  m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
        {
			get { Initialize(); return  m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		
		protected int m_BonusId4;
		public int BonusId4
        {
			get { Initialize(); return  m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}
		
		protected int m_BonusNum4;
		public int BonusNum4
        {
			get { Initialize(); return  m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}
		
		protected int m_BonusId5;
		public int BonusId5
        {
			get { Initialize(); return  m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}
		
		protected int m_BonusNum5;
		public int BonusNum5
        {
			get { Initialize(); return  m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}
		


        /// <summary>
        /// Sets m_HasBonus to true before any column is loaded; the columns themselves are read on
        /// the first getter call.
        /// </summary>
        public SpringGiftConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// Later calls return false without re-reading the row; the first returns the result of
		/// base.Initialize, which the getters discard. The setters used here do not call
		/// Initialize, so filling the fields cannot recurse.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Reset = QueryInt("Reset");
			this.Cond = QueryInt("Cond");
			this.Product = QueryString("Product");
			this.Price = QueryInt("Price");
			this.Icon = QueryString("Icon");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId4 = QueryInt("BonusId4");
			this.BonusNum4 = QueryInt("BonusNum4");
			this.BonusId5 = QueryInt("BonusId5");
			this.BonusNum5 = QueryInt("BonusNum5");
			return base.Initialize();
		}		
	}
}
