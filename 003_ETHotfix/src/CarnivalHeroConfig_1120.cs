/*
 * Couples a category with its row class. The category reports the row type and table path and
 * stores itself in the static Instance when EndInit finishes. Each row getter calls Initialize
 * first. Unless m_Initialized is set, Initialize pulls all twenty-one columns by name through the
 * inherited Query helpers, writes them through protected setters, and then calls base.Initialize.
 * The first property read therefore loads the whole row, and later reads just return fields.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Every category in these files carries this same attribute argument.
	/// </summary>
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_1120Category: ThemeConfigCategory
	{
		/// <summary>
		/// Only EndInit assigns this, so it is null beforehand, and a later instance finishing
		/// EndInit overwrites it.
		/// </summary>
		public static CarnivalHeroConfig_1120Category Instance;

		public override System.Type ConfigType
		{ 
			get
			{
				// Points at the row class defined below in this file.
				return typeof(CarnivalHeroConfig_1120);
			}
		}

		public override string ConfigFile
		{
			get
			{
				// Table path, suffixed to match the row class.
				return "Theme/CarnivalHeroConfig_1120";
			}
		}

		/// <summary>
		/// Instance is set only after base.EndInit returns, so an exception there leaves Instance
		/// at its previous value.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Getters force the lazy load before returning their field. Protected setters write straight
	/// to the field without calling Initialize.
	/// </summary>
	public class CarnivalHeroConfig_1120: ThemeConfig
	{
		protected int m_Loops;

		/// <summary>
		/// Overrides ThemeConfig, so lazy loading also applies when the row is read through a base
		/// reference.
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
		/// Title, FlipY, Offset and the bonus pairs are new members, visible only through this
		/// concrete type.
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
		/// Gives back the stored array reference rather than a copy.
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
		/// BonusId and BonusNum pair by the same index, for example BonusId1 with BonusNum1, each
		/// from its own column.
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
/// Marks each instance by setting the inherited m_HasBonus flag to true; the flag is not read in
/// this class.
/// </summary>
public CarnivalHeroConfig_1120() {  m_HasBonus = true;  }
		
		/// <summary>
		/// Once m_Initialized is true it returns false immediately; otherwise it returns whatever
		/// base.Initialize gives, and getters discard that value. A flag that stays false makes
		/// every property read repeat all the queries.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) { return false;  }
			            
			// Literal key strings equal to the property names select the columns; changing a
			// property name alone does not change its key.
			this.Loops = this.QueryInt("Loops");
						
			this.No = this.QueryInt("No");
						
			this.Name = this.QueryString("Name");
						
			this.Title = this.QueryString("Title");
						
			this.Reset = this.QueryInt("Reset");
						
			this.Cond = this.QueryInt("Cond");
						
			// FlipY is read with QueryBoolean and Offset with QueryIntArrayS, matching their bool
			// and int array types.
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
		 	     
			// Called after all assignments, so the base step works on the loaded values.
			return base.Initialize();
		}
	}
}
