/*
 * Declares the category that loads ThemeShopConfig_9003 rows from "Theme/ThemeShopConfig_9003" and
 * publishes itself through Instance after base.EndInit completes. Each row defers its twelve
 * column reads until some getter first calls Initialize. The m_Initialized guard keeps later calls
 * from reading again once the flag is set. The protected setters write fields directly, which is
 * what lets Initialize assign through the properties without recursion.
 */
using System;

namespace ETHotfix
{
	/// <summary>
	/// Tags the category with the Unique decoration value, cast to int for the attribute.
	/// </summary>
	[ETModel.ConfigAttribute((int)ETModel.IConfigDecoration.Unique)]
	public class ThemeShopConfig_9003Category : ThemeConfigCategory
	{
		public static ThemeShopConfig_9003Category Instance;

		/// <summary>
		/// Tells the base category which row class to create for this table.
		/// </summary>
		public override Type ConfigType { get => typeof(ThemeShopConfig_9003); }

		public override string ConfigFile { get => "Theme/ThemeShopConfig_9003"; }

		/// <summary>
		/// Instance is assigned after base.EndInit, so code reading Instance sees a category whose
		/// base setup has already run.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	public class ThemeShopConfig_9003 : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				// Calling Initialize here keeps every getter consistent. Whichever property is
				// read first, all fields get loaded together.
				Initialize();
				return m_Loops;
			}

			protected set
			{
				m_Loops = value;
			}
		}

		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}

			protected set
			{
				m_No = value;
			}
		}

		protected int m_Worth;
		public override int Worth
		{
			get
			{
				Initialize();
				return m_Worth;
			}

			protected set
			{
				m_Worth = value;
			}
		}

		protected string m_Tips;
		public override string Tips
		{
			get
			{
				Initialize();
				return m_Tips;
			}

			protected set
			{
				m_Tips = value;
			}
		}

		protected int m_Group;
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}

			protected set
			{
				m_Group = value;
			}
		}

		protected int m_Reset;
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}

			protected set
			{
				m_Reset = value;
			}
		}

		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}

			protected set
			{
				m_Cond = value;
			}
		}

		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}

			protected set
			{
				m_Icon = value;
			}
		}

		protected int[] m_CostItems;
		public override int[] CostItems
		{
			get
			{
				Initialize();
				return m_CostItems;
			}

			protected set
			{
				m_CostItems = value;
			}
		}

		protected int[] m_CostNums;
		public override int[] CostNums
		{
			get
			{
				Initialize();
				return m_CostNums;
			}

			protected set
			{
				m_CostNums = value;
			}
		}

		/// <summary>
		/// Only the first bonus slot exists on this row type. These two properties are not part of
		/// the ThemeConfig overrides.
		/// </summary>
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}

			protected set
			{
				m_BonusId1 = value;
			}
		}

		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}

			protected set
			{
				m_BonusNum1 = value;
			}
		}

		public ThemeShopConfig_9003()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// With m_Initialized false this performs twelve queries and returns the base result. With
		/// it true, it returns false and performs no queries.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Worth = QueryInt("Worth");
			Tips = QueryString("Tips");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Icon = QueryString("Icon");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
