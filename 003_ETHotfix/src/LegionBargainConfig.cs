/*
 * Holds one row of a legion bargain table: a level range, a weight, four price values, two min/max
 * pairs and three reward slots, each made of an id and a count. Each getter calls Initialize
 * first, so the first read of any property fills all seventeen fields, and later calls stop at the
 * m_Initialized guard. LegionBargainConfigCategory uses MinLevel, MaxLevel and Weight to pick rows
 * for a level.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LegionBargainConfig: IConfig
	{
		/// <summary>
		/// MinLevel and MaxLevel bound an inclusive range. GetKeysByLevel keeps a row when MinLevel
		/// &lt;= level &lt;= MaxLevel, so a row with 10 and 20 matches levels 10 through 20.
		/// </summary>
		protected Int32 m_MinLevel;
		protected Int32 m_MaxLevel;
		/// <summary>
		/// Weight is paired with the row id in the map that GetKeysByLevel returns.
		/// </summary>
		protected Int32 m_Weight;
		protected Int32 m_Price;
		protected Int32 m_MidPrice;
		protected Int32 m_MinPrice;
		protected Int32 m_LimitedPrice;
		protected Int32 m_FirstMin;
		protected Int32 m_FirstMax;
		protected Int32 m_SecondMin;
		protected Int32 m_SecondMax;
		/// <summary>
		/// These bonus slots have no type column, unlike KuroshioLevelConfig; each slot is only an
		/// id and a count.
		/// </summary>
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
		protected Int32 m_BonusId3;
		protected Int32 m_BonusNum3;

		public Int32 MinLevel
		{
			get
			{
				this.Initialize();
				return this.m_MinLevel;
			}
			protected set
			{
				this.m_MinLevel = value;
			}
		}
		public Int32 MaxLevel
		{
			get
			{
				this.Initialize();
				return this.m_MaxLevel;
			}
			protected set
			{
				this.m_MaxLevel = value;
			}
		}
		public Int32 Weight
		{
			get
			{
				this.Initialize();
				return this.m_Weight;
			}
			protected set
			{
				this.m_Weight = value;
			}
		}
		public Int32 Price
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
		public Int32 MidPrice
		{
			get
			{
				this.Initialize();
				return this.m_MidPrice;
			}
			protected set
			{
				this.m_MidPrice = value;
			}
		}
		public Int32 MinPrice
		{
			get
			{
				this.Initialize();
				return this.m_MinPrice;
			}
			protected set
			{
				this.m_MinPrice = value;
			}
		}
		public Int32 LimitedPrice
		{
			get
			{
				this.Initialize();
				return this.m_LimitedPrice;
			}
			protected set
			{
				this.m_LimitedPrice = value;
			}
		}
		public Int32 FirstMin
		{
			get
			{
				this.Initialize();
				return this.m_FirstMin;
			}
			protected set
			{
				this.m_FirstMin = value;
			}
		}
		public Int32 FirstMax
		{
			get
			{
				this.Initialize();
				return this.m_FirstMax;
			}
			protected set
			{
				this.m_FirstMax = value;
			}
		}
		public Int32 SecondMin
		{
			get
			{
				this.Initialize();
				return this.m_SecondMin;
			}
			protected set
			{
				this.m_SecondMin = value;
			}
		}
		public Int32 SecondMax
		{
			get
			{
				this.Initialize();
				return this.m_SecondMax;
			}
			protected set
			{
				this.m_SecondMax = value;
			}
		}
		public Int32 BonusId1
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
		public Int32 BonusNum1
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
		public Int32 BonusId2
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
		public Int32 BonusNum2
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
		public Int32 BonusId3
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
		public Int32 BonusNum3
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
		public LegionBargainConfig()
		{
			// m_HasBonus is set to true, as in the other rows shown here that carry BonusId
			// columns.
			this.m_HasBonus = true;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			MinLevel = this.QueryInt("MinLevel");
			MaxLevel = this.QueryInt("MaxLevel");
			Weight = this.QueryInt("Weight");
			Price = this.QueryInt("Price");
			MidPrice = this.QueryInt("MidPrice");
			MinPrice = this.QueryInt("MinPrice");
			LimitedPrice = this.QueryInt("LimitedPrice");
			// The First and Second min/max pairs are read as plain integers, and nothing in this
			// class checks that a Min does not exceed its Max.
			FirstMin = this.QueryInt("FirstMin");
			FirstMax = this.QueryInt("FirstMax");
			SecondMin = this.QueryInt("SecondMin");
			SecondMax = this.QueryInt("SecondMax");
			BonusId1 = this.QueryInt("BonusId1");
			BonusNum1 = this.QueryInt("BonusNum1");
			BonusId2 = this.QueryInt("BonusId2");
			BonusNum2 = this.QueryInt("BonusNum2");
			BonusId3 = this.QueryInt("BonusId3");
			BonusNum3 = this.QueryInt("BonusNum3");

			return base.Initialize();
		}
	}
}
