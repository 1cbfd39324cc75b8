/*
 * Pairs a category with its row type for the seven-day gift data at Theme/ThemeSevenGiftConfig_02.
 * The category names the row class and file, and once its base EndInit has run it publishes itself
 * in a static Instance. Rows fill their fields lazily: any public getter triggers Initialize,
 * whose first run reads every value by key. Later runs stop at the m_Initialized check.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The attribute tags this category with AppType.ClientH, and ConfigType and ConfigFile below
	/// give the base ThemeConfigCategory the row class and resource path to use.
	/// </summary>
	[Config(AppType.ClientH)]
	public	class ThemeSevenGiftConfig_02Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; because it is static, it holds whichever object of this
		/// category last completed EndInit.
		/// </summary>
		public static ThemeSevenGiftConfig_02Category Instance;

		public override Type ConfigType => typeof(ThemeSevenGiftConfig_02);
		public override string ConfigFile => "Theme/ThemeSevenGiftConfig_02";

		// endinit后执行
		public override void EndInit()
		{
			base.EndInit();
			// Assigned only after base.EndInit returns, so Instance is never published before the
			// base work has finished.
			Instance = this;
		}

	}

	/// <summary>
	/// (七日不同物品类型) 配置类 order=2
	/// </summary>
	public class ThemeSevenGiftConfig_02 : ThemeConfig
	{
		/// <summary>
		/// Every property below follows one pattern. The getter calls Initialize before returning
		/// its field, and the protected setter writes the field without calling Initialize, so
		/// Initialize can assign through the setters without recursing.
		/// </summary>
		protected int m_Loops;
		/// <summary>
		/// m_Loops
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set => m_Loops = value; }

		protected int m_No;
		/// <summary>
		/// m_No
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set => m_No = value; }

		protected string m_Name;
		/// <summary>
		/// m_Name
		/// </summary>
		public override string Name { get { Initialize(); return m_Name; } protected set => m_Name = value; }

		protected int m_Reset;
		/// <summary>
		/// m_Reset
		/// </summary>
		public override int Reset { get { Initialize(); return m_Reset; } protected set => m_Reset = value; }

		protected int m_Cond;
		/// <summary>
		/// m_Cond
		/// </summary>
		public override int Cond { get { Initialize(); return m_Cond; } protected set => m_Cond = value; }

		protected string m_Product;
		/// <summary>
		/// m_Product
		/// </summary>
		public override string Product { get { Initialize(); return m_Product; } protected set => m_Product = value; }

		protected int m_Price;
		/// <summary>
		/// m_Price
		/// </summary>
		public override int Price { get { Initialize(); return m_Price; } protected set => m_Price = value; }

		protected string m_Icon;
		/// <summary>
		/// m_Icon
		/// </summary>
		public override string Icon { get { Initialize(); return m_Icon; } protected set => m_Icon = value; }

		protected int m_BonusId1;
		/// <summary>
		/// m_BonusId1
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }

		protected int m_BonusNum1;
		/// <summary>
		/// m_BonusNum1
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }

		protected int m_BonusId2;
		/// <summary>
		/// m_BonusId2
		/// </summary>
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }

		protected int m_BonusNum2;
		/// <summary>
		/// m_BonusNum2
		/// </summary>
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }

		protected int m_BonusId3;
		/// <summary>
		/// m_BonusId3
		/// </summary>
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }

		protected int m_BonusNum3;
		/// <summary>
		/// m_BonusNum3
		/// </summary>
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }

		protected int m_BonusId4;
		/// <summary>
		/// m_BonusId4
		/// </summary>
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set => m_BonusId4 = value; }

		protected int m_BonusNum4;
		/// <summary>
		/// m_BonusNum4
		/// </summary>
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set => m_BonusNum4 = value; }


		public ThemeSevenGiftConfig_02()
		{
			// Set at construction, before any field is read; the flag lives in the base
			// ThemeConfig.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Once the flag is set, every call returns false without rereading; this class never
			// writes the flag itself.
			if (m_Initialized)
			{
				return false;
			}

			// Key strings are literals that must match the data's field names; renaming a property
			// leaves its key unchanged.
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
			// This fourth bonus pair is the only field set that ThemeSevenGiftConfig lacks; both
			// classes otherwise read the same keys in the same order.
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			// After all fields are stored, the result is whatever the base Initialize returns.
			return base.Initialize();
		}

	}

}
