/*
 * Holds one row of seven-day gift theme data that loads itself lazily. Every public getter calls
 * Initialize first. On its first run, Initialize reads each value by key through QueryInt or
 * QueryString into a protected backing field, then defers to the base Initialize. Later runs stop
 * at the m_Initialized check, so repeated reads cost only that flag test.
 */
using ETModel;

namespace ETHotfix
{
	public class ThemeSevenGiftConfig : ThemeConfig
	{
		/// <summary>
		/// Each property below follows the same pattern. The getter calls Initialize before
		/// returning its field, while the protected setter writes the field without calling
		/// Initialize. That is why Initialize can assign through the setters without recursing.
		/// </summary>
		protected int m_Loops;
		public override int Loops { get { Initialize(); return m_Loops; } protected set => m_Loops = value; }

		protected int m_No;
		public override int No { get { Initialize(); return m_No; } protected set => m_No = value; }

		protected string m_Name;
		public override string Name { get { Initialize(); return m_Name; } protected set => m_Name = value; }

		protected int m_Reset;
		public override int Reset { get { Initialize(); return m_Reset; } protected set => m_Reset = value; }

		protected int m_Cond;
		public override int Cond { get { Initialize(); return m_Cond; } protected set => m_Cond = value; }

		protected string m_Product;
		public override string Product { get { Initialize(); return m_Product; } protected set => m_Product = value; }

		protected int m_Price;
		public override int Price { get { Initialize(); return m_Price; } protected set => m_Price = value; }

		protected string m_Icon;
		public override string Icon { get { Initialize(); return m_Icon; } protected set => m_Icon = value; }

		protected int m_BonusId1;
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }

		protected int m_BonusNum1;
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }

		protected int m_BonusId2;
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }

		protected int m_BonusNum2;
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }

		protected int m_BonusId3;
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }

		protected int m_BonusNum3;
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }

		public ThemeSevenGiftConfig()
		{
			// Set at construction, before any field is loaded; the flag is declared in the base
			// ThemeConfig.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Every call after the first load returns false here without rereading anything; this
			// class reads the flag but never sets it.
			if (m_Initialized)
			{
				return false;
			}

			// The key strings are separate literals that must match the data's field names, so
			// renaming a property does not rename its key.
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
			return base.Initialize();
		}

	}
}
