/*
 * Describes a themed gift table whose rows mix integers, strings and an integer array. The
 * category supplies the row type and the Theme/ThemeCustomGiftConfig resource, and publishes
 * itself as Instance after base EndInit. On first access, a row's Initialize reads a loop count, a
 * number, a name, a reset value, a condition, a product, a price, an icon, a Custom integer list
 * and three bonus id/amount pairs. It uses QueryInt, QueryString or QueryIntArrayS to match each
 * field's type, then returns base.Initialize's result.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeCustomGiftConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Holds the most recent category whose EndInit completed, and stays null before that.
		/// </summary>
		public static ThemeCustomGiftConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeCustomGiftConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeCustomGiftConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Published only after base.EndInit has returned.
			Instance = this;
		}
	}
	public class ThemeCustomGiftConfig : ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Product;
		protected int m_Price;
		protected string m_Icon;
		/// <summary>
		/// The only array-valued field, loaded with QueryIntArrayS rather than QueryInt.
		/// </summary>
		protected int[] m_Custom;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		public override int Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}
		public override int No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}
		public override string Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}
		public override int Reset
		{
			get { Initialize(); return m_Reset; }
			protected set { m_Reset = value; }
		}
		public override int Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}
		public override string Product
		{
			get { Initialize(); return m_Product; }
			protected set { m_Product = value; }
		}
		public override int Price
		{
			get { Initialize(); return m_Price; }
			protected set { m_Price = value; }
		}
		public override string Icon
		{
			get { Initialize(); return m_Icon; }
			protected set { m_Icon = value; }
		}
		public override int[] Custom
		{
			// Returns the array held in the field itself, so element changes made by a caller are
			// seen by later reads of Custom.
			get { Initialize(); return m_Custom; }
			protected set { m_Custom = value; }
		}
		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		public int BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		public int BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		public ThemeCustomGiftConfig()
		{
			// The bonus flag is set at construction, although this row type has three bonus pairs
			// rather than four.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
			// A row whose m_Initialized flag is already set returns false without re-reading any
			// column.
			if (m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			// Name, Product and Icon are read with QueryString, and the remaining scalars with
			// QueryInt.
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			Custom = QueryIntArrayS("Custom");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Reached once all fifteen fields are stored, and its result is returned.
			return base.Initialize();
		}
	}
}
