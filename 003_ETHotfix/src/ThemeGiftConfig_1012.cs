/*
 * Links a category for "Theme/ThemeGiftConfig_1012" to its row class ThemeGiftConfig_1012. The
 * category publishes itself in a static Instance when EndInit completes. Each row loads lazily:
 * the first property read runs Initialize, which copies fourteen columns into protected fields
 * through QueryInt and QueryString and then calls base.Initialize.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute((int)(-1073741568))]
	public class ThemeGiftConfig_1012Category : ThemeConfigCategory
	{
		/// <summary>
		/// Assigned only in EndInit, so it is null before the category is initialised.
		/// </summary>
		public static ThemeGiftConfig_1012Category Instance;
		public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_1012); } }
		public override string ConfigFile{ get { return "Theme/ThemeGiftConfig_1012"; } }
		/// <summary>
		/// The order matters: base.EndInit runs first, then Instance is set.
		/// </summary>
		public override void EndInit()
      	{
			base.EndInit();
        	Instance = this;
      	}
	}

	/// <summary>
	/// Three-bonus gift row; the properties read as defaults until Initialize has filled them.
	/// </summary>
	public class ThemeGiftConfig_1012: ThemeConfig
	{
			
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Product;
		protected int m_Price;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		/// <summary>
		/// The get path loads and the set path stores; keeping Initialize out of the setters avoids
		/// recursion while loading.
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
		public override int Price { get { Initialize(); return m_Price; } protected set { m_Price = value; } }
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		/// <summary>
		/// m_HasBonus is true from construction onward, before any column data is read.
		/// </summary>
		public ThemeGiftConfig_1012() {m_HasBonus = true;  }
		
		public override bool Initialize()
		{
			// Repeat calls stop here and return false, so the getters stay cheap after the first
			// load.
			if (m_Initialized)
			{
				return false;
			}

			// String keys must equal the column names; int columns go through QueryInt and text
			// columns through QueryString.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			// Returns the base class's result for the first load.
			return base.Initialize();
		}
	}
}
