/*
 * Holds one row of a theme shop table and reads each value lazily by column name. Every public
 * getter first calls Initialize. While m_Initialized is false, Initialize fills all twelve backing
 * fields through QueryInt, QueryString and QueryIntArrayS, then returns the result of
 * base.Initialize. The protected setters only write their field, so Initialize can assign through
 * the properties without calling itself again.
 */
namespace ETHotfix
{
	public class ThemeShopConfig_9001 : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// Reading any one property on a fresh row, Loops included, loads every column of the row,
		/// not just this one.
		/// </summary>
		public override int Loops
		{
			get
			{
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

		/// <summary>
		/// CostItems and CostNums are read independently, so pairing their entries by index relies
		/// on the table data.
		/// </summary>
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
		/// BonusId1 and BonusNum1 are not overrides, so code holding only a ThemeConfig reference
		/// cannot reach them without casting to this type.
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

		/// <summary>
		/// Sets the inherited m_HasBonus flag for every row of this type, before any column has
		/// been read.
		/// </summary>
		public ThemeShopConfig_9001()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Once the flag is true, this returns false and leaves every field as it is.
			if (m_Initialized) return false;
			// On a fresh row the load does eight integer reads, two string reads and two int-array
			// reads. If m_Initialized is still false afterwards, the next getter call repeats all
			// twelve reads.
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
