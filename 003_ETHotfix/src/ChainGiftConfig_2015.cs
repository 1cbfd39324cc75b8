/*
 * Holds one row of chain gift data that loads lazily. Every public getter calls Initialize before
 * returning its field. On the first run, Initialize reads each column by name through the
 * inherited QueryInt and QueryString helpers, stores it through the protected setters, and finally
 * returns the base Initialize result. If m_Initialized is already true, it returns false without
 * touching the fields. The group, loop, layer, unlock, product, price and icon members override
 * base members; the five BonusId/BonusNum pairs are added only by this type.
 */
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	public class ChainGiftConfig_2015 : ChainGiftConfig
	{
		protected int m_Group;
		/// <summary>
		///组合ID
		/// </summary>
		public override int Group
		{
			get
			{
				// Reading any property triggers the load of the whole row on first access; after
				// that, Initialize only checks m_Initialized and returns.
				Initialize();
				return m_Group;
			}
			protected set
			{
				// The setter writes the field without calling Initialize, so Initialize can assign
				// through it without recursing.
				m_Group = value; 
			}
		}

		protected int m_Loops;
		/// <summary>
		///循环次数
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
		/// <summary>
		///层级
		/// </summary>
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

		protected string m_Name;
		/// <summary>
		///层名
		/// </summary>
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

		protected int m_Cond;
		/// <summary>
		///子项解锁条件vip等级
		/// </summary>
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

		protected int m_UnlockType;
		/// <summary>
		///子项解锁条件，0：最后一条达成则开（默认），1：全部达成才开
		/// </summary>
		public override int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}
			protected set
			{
				m_UnlockType = value; 
			}
		}

		protected string m_Product;
		/// <summary>
		///ID
		/// </summary>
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

		protected int m_Price;
		/// <summary>
		///现价（元）
		/// </summary>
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

		protected string m_Icon;
		/// <summary>
		///展示图
		/// </summary>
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
		/// Bonus properties are new members, not overrides, so they are visible only through a
		/// ChainGiftConfig_2015 reference, not a base ChainGiftConfig one.
		/// </summary>
		protected int m_BonusId1;
		/// <summary>
		///奖品1道具ID
		/// </summary>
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
		/// <summary>
		///奖品1道具数量
		/// </summary>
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

		protected int m_BonusId2;
		/// <summary>
		///奖品2道具ID
		/// </summary>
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

		protected int m_BonusNum2;
		/// <summary>
		///奖品2道具数量
		/// </summary>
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

		protected int m_BonusId3;
		/// <summary>
		///奖品3道具ID
		/// </summary>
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

		protected int m_BonusNum3;
		/// <summary>
		///奖品3道具数量
		/// </summary>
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

		protected int m_BonusId4;
		/// <summary>
		///奖品4道具ID
		/// </summary>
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

		protected int m_BonusNum4;
		/// <summary>
		///奖品4道具数量
		/// </summary>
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

		protected int m_BonusId5;
		/// <summary>
		///奖品5道具ID
		/// </summary>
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

		protected int m_BonusNum5;
		/// <summary>
		///奖品5道具数量
		/// </summary>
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

		/// <summary>
		/// Sets the inherited m_HasBonus flag as soon as the row object is built, before any column
		/// is read.
		/// </summary>
		public ChainGiftConfig_2015() 
		{
			m_HasBonus = true;
		}

		public override bool Initialize() 
		{
			// A row that is already initialized returns false and is not queried again.
			if (m_Initialized)
			{
				 return false;
			}

			// Keys are literal column names, independent of property names, so renaming a property
			// must leave its key matching the data. Since m_Initialized is still false here,
			// calling a getter instead of a setter in this block would re-enter Initialize.
			Group = QueryInt("Group");
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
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

			// The first-run result is whatever the base Initialize returns, called only after
			// every column above is stored.
			return base.Initialize();
		}
	}
}
