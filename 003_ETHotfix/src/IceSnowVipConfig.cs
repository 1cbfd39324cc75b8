/*
 * Loads the theme table stored at Theme/IceSnowVipConfig. Each row holds a loop count, number,
 * name, reset and condition values, product, price, icon and five bonus id/amount pairs. The
 * category names the row type and file, and on EndInit publishes itself through the static
 * Instance. Rows load lazily: every getter first calls Initialize, which on its first run reads
 * each column by name into the backing fields and then hands over to ThemeConfig.Initialize.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class IceSnowVipConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run; if several category objects are initialized, the last one to
		/// finish replaces the earlier reference.
		/// </summary>
		public static IceSnowVipConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(IceSnowVipConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Theme/IceSnowVipConfig"; }
		}

		/// <summary>
		/// base.EndInit runs before the assignment, so other code reaching the table through
		/// Instance sees it only after the base class has finished its own setup.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class IceSnowVipConfig : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// All getters here share one pattern: call Initialize so the row is loaded, then return
		/// the backing field. The protected setter writes the field directly and never triggers
		/// loading.
		/// </summary>
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}
		
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}
		
		protected string m_Name;
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set { m_Name = value; }
		}
		
		protected int m_Reset;
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set { m_Reset = value; }
		}
		
		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}
		
		protected string m_Product;
		public override string Product
		{
			get
			{
				Initialize();
				return m_Product;
			}
			protected set { m_Product = value; }
		}
		
		protected int m_Price;
		public override int Price
		{
			get
			{
				Initialize();
				return m_Price;
			}
			protected set { m_Price = value; }
		}
		
		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}
		
		/// <summary>
		/// Five BonusIdN/BonusNumN pairs, each filled from the column names with the same suffix;
		/// for example, BonusId3 and BonusNum3 come from the same row.
		/// </summary>
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}
		
		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set { m_BonusId4 = value; }
		}
		
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set { m_BonusNum4 = value; }
		}
		
		protected int m_BonusId5;
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set { m_BonusId5 = value; }
		}
		
		protected int m_BonusNum5;
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set { m_BonusNum5 = value; }
		}
		
		/// <summary>
		/// Sets the inherited m_HasBonus flag for every row of this table.
		/// </summary>
		public IceSnowVipConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Repeat calls return false without re-reading. This method never sets m_Initialized
			// itself, so whether later calls stop here depends on base.Initialize.
			if (m_Initialized)
			{
				return false;
			}
			// Values are assigned through setters, not getters, so loading does not re-enter
			// Initialize; reading a property here would call this method again before the flag is
			// set.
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
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
			return base.Initialize();
		}
	}
}
