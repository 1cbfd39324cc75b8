/*
 * Declares the gift activity table and its row type. The category names the row type and the file
 * to load, and after its base EndInit it publishes itself through the static Instance. Each row
 * reads its columns on demand: any property getter calls Initialize(), which on the first pass
 * copies the display, price, VIP and five bonus id/count columns into fields and then defers to
 * the base Initialize(). Many properties override ActivityConfig members, so code working through
 * the base type sees these values too.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HeroSpiritGiftConfigCategory : ActivityConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run, so code that reads it earlier gets null. If more than one
		/// category object finishes EndInit, the last one is the one stored.
		/// </summary>
		public static HeroSpiritGiftConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HeroSpiritGiftConfig); } }
		/// <summary>
		/// This file's columns must carry the names queried in HeroSpiritGiftConfig.Initialize.
		/// </summary>
		public override string ConfigFile { get { return "Activity/HeroSpiritGiftConfig"; } }

        public override void EndInit()
        {
			// The base setup runs before publishing, so Instance is set only once base.EndInit
			// returns normally; if it throws, Instance keeps its earlier value.
			base.EndInit();
            Instance = this;
        }
	}

	public class HeroSpiritGiftConfig : ActivityConfig
	{
				protected int m_No;
		protected string m_Name;
		protected int m_Sort;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Product;
		protected int m_Price;
		protected string m_VipCheck;
		protected int m_VipCond;
		protected int m_VipPrice;
		protected string m_Icon;
		/// <summary>
		/// Five bonus slots are stored as numbered id and count pairs: BonusIdN goes with
		/// BonusNumN.
		/// </summary>
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		protected int m_BonusId5;
		protected int m_BonusNum5;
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
		public override string Name
		{
				get
				{
						Initialize();
						return m_Name;
				}
				protected set
				{
						m_Name = value;
				}
		}
		public override int Sort
		{
				get
				{
						Initialize();
						return m_Sort;
				}
				protected set
				{
						m_Sort = value;
				}
		}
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
		public override string Product
		{
				get
				{
						Initialize();
						return m_Product;
				}
				protected set
				{
						m_Product = value;
				}
		}
		public override int Price
		{
				get
				{
						Initialize();
						return m_Price;
				}
				protected set
				{
						m_Price = value;
				}
		}
		public override string VipCheck
		{
				get
				{
						Initialize();
						return m_VipCheck;
				}
				protected set
				{
						m_VipCheck = value;
				}
		}
		public override int VipCond
		{
				get
				{
						Initialize();
						return m_VipCond;
				}
				protected set
				{
						m_VipCond = value;
				}
		}
		public override int VipPrice
		{
				get
				{
						Initialize();
						return m_VipPrice;
				}
				protected set
				{
						m_VipPrice = value;
				}
		}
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
		public int BonusId2
		{
				get
				{
						Initialize();
						return m_BonusId2;
				}
				protected set
				{
						m_BonusId2 = value;
				}
		}
		public int BonusNum2
		{
				get
				{
						Initialize();
						return m_BonusNum2;
				}
				protected set
				{
						m_BonusNum2 = value;
				}
		}
		public int BonusId3
		{
				get
				{
						Initialize();
						return m_BonusId3;
				}
				protected set
				{
						m_BonusId3 = value;
				}
		}
		public int BonusNum3
		{
				get
				{
						Initialize();
						return m_BonusNum3;
				}
				protected set
				{
						m_BonusNum3 = value;
				}
		}
		public int BonusId4
		{
				get
				{
						Initialize();
						return m_BonusId4;
				}
				protected set
				{
						m_BonusId4 = value;
				}
		}
		public int BonusNum4
		{
				get
				{
						Initialize();
						return m_BonusNum4;
				}
				protected set
				{
						m_BonusNum4 = value;
				}
		}
		public int BonusId5
		{
				get
				{
						Initialize();
						return m_BonusId5;
				}
				protected set
				{
						m_BonusId5 = value;
				}
		}
		public int BonusNum5
		{
				get
				{
						Initialize();
						return m_BonusNum5;
				}
				protected set
				{
						m_BonusNum5 = value;
				}
		}

		public HeroSpiritGiftConfig()
		{
			// Set true here, where the row has BonusId/BonusNum columns; the rows in these files
			// without such columns set it false.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
				// This class never assigns m_Initialized, so a repeat call stops here only after
				// base code has set it. The false return means nothing was read on this call.
				if (m_Initialized)
				{
						return false;
				}
				// These assignments use the protected setters, which write the fields directly
				// without calling Initialize, so loading does not recurse. Each string must match
				// a column name in the file.
				No = QueryInt("No");
		Name = QueryString("Name");
		Sort = QueryInt("Sort");
		Reset = QueryInt("Reset");
		Cond = QueryInt("Cond");
		Product = QueryString("Product");
		Price = QueryInt("Price");
		VipCheck = QueryString("VipCheck");
		VipCond = QueryInt("VipCond");
		VipPrice = QueryInt("VipPrice");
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

				// On the first load this method returns whatever the base Initialize returns.
				return base.Initialize();
		}
		
	}
}
