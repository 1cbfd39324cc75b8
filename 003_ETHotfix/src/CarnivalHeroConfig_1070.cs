/*
 * Holds one row of a theme table as typed values, filled lazily from the row's named columns.
 * Every public getter first calls Initialize. Unless m_Initialized is already true, Initialize
 * reads all twenty-one columns through the inherited Query helpers, stores them through the
 * protected setters, and then calls base.Initialize. Callers need no separate load step: the first
 * property read loads the whole row, and later reads return the stored fields.
 */
using ETModel;

namespace ETHotfix
{
	public class CarnivalHeroConfig_1070: ThemeConfig
	{
		/// <summary>
		/// Backing fields are written only through the setters during Initialize. Reading a field
		/// directly, rather than through its property, skips the lazy load and can yield the
		/// default 0, null or false.
		/// </summary>
		protected int m_Loops;

		/// <summary>
		/// Overrides the ThemeConfig member, so callers holding a base reference also get the
		/// lazily loaded value. The protected setter does not call Initialize, which lets
		/// Initialize assign it without re-entering itself.
		/// </summary>
		public override int Loops
		{
			get
			{
				this.Initialize();
				return this.m_Loops;
			}
			protected set
			{
				this.m_Loops = value;
			}
		}

		protected int m_No;

		public override int No
		{
			get
			{
				this.Initialize();
				return this.m_No;
			}
			protected set
			{
				this.m_No = value;
			}
		}

		protected string m_Name;

		public override string Name
		{
			get
			{
				this.Initialize();
				return this.m_Name;
			}
			protected set
			{
				this.m_Name = value;
			}
		}

		protected string m_Title;

		/// <summary>
		/// Title, FlipY, Offset and the bonus pairs are new members rather than overrides, so they
		/// are reachable only through this concrete type.
		/// </summary>
		public string Title
		{
			get
			{
				this.Initialize();
				return this.m_Title;
			}
			protected set
			{
				this.m_Title = value;
			}
		}

		protected int m_Reset;

		public override int Reset
		{
			get
			{
				this.Initialize();
				return this.m_Reset;
			}
			protected set
			{
				this.m_Reset = value;
			}
		}

		protected int m_Cond;

		public override int Cond
		{
			get
			{
				this.Initialize();
				return this.m_Cond;
			}
			protected set
			{
				this.m_Cond = value;
			}
		}

		protected bool m_FlipY;

		public bool FlipY
		{
			get
			{
				this.Initialize();
				return this.m_FlipY;
			}
			protected set
			{
				this.m_FlipY = value;
			}
		}

		protected int[] m_Offset;

		/// <summary>
		/// Returns the stored array itself, not a copy, exactly as QueryIntArrayS produced it for
		/// the Offset column.
		/// </summary>
		public int[] Offset
		{
			get
			{
				this.Initialize();
				return this.m_Offset;
			}
			protected set
			{
				this.m_Offset = value;
			}
		}

		protected string m_Product;

		public override string Product
		{
			get
			{
				this.Initialize();
				return this.m_Product;
			}
			protected set
			{
				this.m_Product = value;
			}
		}

		protected int m_Price;

		public override int Price
		{
			get
			{
				this.Initialize();
				return this.m_Price;
			}
			protected set
			{
				this.m_Price = value;
			}
		}

		protected string m_Icon;

		public override string Icon
		{
			get
			{
				this.Initialize();
				return this.m_Icon;
			}
			protected set
			{
				this.m_Icon = value;
			}
		}

		protected int m_BonusId1;

		/// <summary>
		/// BonusId1 through BonusId5 pair with BonusNum1 through BonusNum5 by index, for example
		/// BonusId2 with BonusNum2, and each value has its own column.
		/// </summary>
		public int BonusId1
		{
			get
			{
				this.Initialize();
				return this.m_BonusId1;
			}
			protected set
			{
				this.m_BonusId1 = value;
			}
		}

		protected int m_BonusNum1;

		public int BonusNum1
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum1;
			}
			protected set
			{
				this.m_BonusNum1 = value;
			}
		}

		protected int m_BonusId2;

		public int BonusId2
		{
			get
			{
				this.Initialize();
				return this.m_BonusId2;
			}
			protected set
			{
				this.m_BonusId2 = value;
			}
		}

		protected int m_BonusNum2;

		public int BonusNum2
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum2;
			}
			protected set
			{
				this.m_BonusNum2 = value;
			}
		}

		protected int m_BonusId3;

		public int BonusId3
		{
			get
			{
				this.Initialize();
				return this.m_BonusId3;
			}
			protected set
			{
				this.m_BonusId3 = value;
			}
		}

		protected int m_BonusNum3;

		public int BonusNum3
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum3;
			}
			protected set
			{
				this.m_BonusNum3 = value;
			}
		}

		protected int m_BonusId4;

		public int BonusId4
		{
			get
			{
				this.Initialize();
				return this.m_BonusId4;
			}
			protected set
			{
				this.m_BonusId4 = value;
			}
		}

		protected int m_BonusNum4;

		public int BonusNum4
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum4;
			}
			protected set
			{
				this.m_BonusNum4 = value;
			}
		}

		protected int m_BonusId5;

		public int BonusId5
		{
			get
			{
				this.Initialize();
				return this.m_BonusId5;
			}
			protected set
			{
				this.m_BonusId5 = value;
			}
		}

		protected int m_BonusNum5;

		public int BonusNum5
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum5;
			}
			protected set
			{
				this.m_BonusNum5 = value;
			}
		}

/// <summary>
/// Sets the inherited m_HasBonus flag to true for every instance; this class never reads the flag
/// itself.
/// </summary>
public CarnivalHeroConfig_1070() {  m_HasBonus = true;  }
		
		/// <summary>
		/// Returns false at once when m_Initialized is set, so repeated getter calls cost one flag
		/// check. Otherwise it returns base.Initialize()'s result, which the getters ignore. If the
		/// flag stays false, every property read repeats all the queries.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) { return false;  }
			            
			// Each key is a literal string matching its property name, so renaming a property does
			// not change which column it reads.
			this.Loops = this.QueryInt("Loops");
						
			this.No = this.QueryInt("No");
						
			this.Name = this.QueryString("Name");
						
			this.Title = this.QueryString("Title");
						
			this.Reset = this.QueryInt("Reset");
						
			this.Cond = this.QueryInt("Cond");
						
			this.FlipY = this.QueryBoolean("FlipY");
						
			this.Offset = this.QueryIntArrayS("Offset");
						
			this.Product = this.QueryString("Product");
						
			this.Price = this.QueryInt("Price");
						
			this.Icon = this.QueryString("Icon");
						
			this.BonusId1 = this.QueryInt("BonusId1");
						
			this.BonusNum1 = this.QueryInt("BonusNum1");
						
			this.BonusId2 = this.QueryInt("BonusId2");
						
			this.BonusNum2 = this.QueryInt("BonusNum2");
						
			this.BonusId3 = this.QueryInt("BonusId3");
						
			this.BonusNum3 = this.QueryInt("BonusNum3");
						
			this.BonusId4 = this.QueryInt("BonusId4");
						
			this.BonusNum4 = this.QueryInt("BonusNum4");
						
			this.BonusId5 = this.QueryInt("BonusId5");
						
			this.BonusNum5 = this.QueryInt("BonusNum5");
		 	     
			// Runs only after every field has been assigned, so the base step sees this row's
			// values already in place.
			return base.Initialize();
		}
	}
}
