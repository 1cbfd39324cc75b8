/*
 * Declares a category and its row type for the resource "Theme/ThemeGiftConfig_1011". After
 * EndInit, the category exposes itself through a static Instance. Each row object defers reading
 * its fourteen columns until a property is first read. Initialize then pulls every value by key
 * through QueryInt or QueryString and finally returns the result of base.Initialize.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute((int)(-1073741568))]
	public class ThemeGiftConfig_1011Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null before EndInit; if several instances of this category finish EndInit, the last one
		/// is kept.
		/// </summary>
		public static ThemeGiftConfig_1011Category Instance;
		/// <summary>
		/// Tells the base category which row class to build for this data.
		/// </summary>
		public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_1011); } }
		public override string ConfigFile{ get { return "Theme/ThemeGiftConfig_1011"; } }
		/// <summary>
		/// Calls base.EndInit before assigning Instance, so code reading Instance never sees a
		/// category whose base initialisation has not returned.
		/// </summary>
		public override void EndInit()
      	{
			base.EndInit();
        	Instance = this;
      	}
	}

	/// <summary>
	/// Row carrying the shared theme properties plus three bonus id/count pairs.
	/// </summary>
	public class ThemeGiftConfig_1011: ThemeConfig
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
		/// Every getter calls Initialize before returning its field, so the first read of any
		/// property fills all of them at once.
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
		/// Flags the row as having bonus data as soon as it is constructed, independent of what the
		/// columns hold.
		/// </summary>
		public ThemeGiftConfig_1011() {m_HasBonus = true;  }
		
		public override bool Initialize()
		{
			// Already loaded: report false and return without re-reading columns.
			if (m_Initialized)
			{
				return false;
			}

			// Keys are looked up by exact name; changing a string here reads a different column.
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

			// Defers the final result to the base class once all fields are stored.
			return base.Initialize();
		}
	}
}
