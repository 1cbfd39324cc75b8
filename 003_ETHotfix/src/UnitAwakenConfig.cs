/*
 * Holds one awaken-level row: the minimum quality needed, whether a hero must be consumed and at
 * what quality, and up to four item and amount pairs. Every getter calls Initialize first, so
 * values load on first read. UnitAwakenConfigCategory fetches the row for the next awaken level
 * and checks these fields against a unit and the player's holdings.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitAwakenConfig : IConfig
	{
		protected int m_Quality;

		protected int m_NeedHero;

		protected int m_HeroQuality;

		/// <summary>
		/// Item1 to Item4 pair with ItemValue1 to ItemValue4; CanToAwaken skips a pair whose item
		/// id is 0 or less and ignores an amount of 0.
		/// </summary>
		protected int m_Item1;

		protected int m_ItemValue1;

		protected int m_Item2;

		protected int m_ItemValue2;

		protected int m_Item3;

		protected int m_ItemValue3;

		protected int m_Item4;

		protected int m_ItemValue4;

		public int Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set { m_Quality = value; }
		}

		public int NeedHero
		{
			get
			{
				Initialize();
				return m_NeedHero;
			}
			protected set { m_NeedHero = value; }
		}

		public int HeroQuality
		{
			get
			{
				Initialize();
				return m_HeroQuality;
			}
			protected set { m_HeroQuality = value; }
		}

		public int Item1
		{
			get
			{
				Initialize();
				return m_Item1;
			}
			protected set { m_Item1 = value; }
		}

		public int ItemValue1
		{
			get
			{
				Initialize();
				return m_ItemValue1;
			}
			protected set { m_ItemValue1 = value; }
		}

		public int Item2
		{
			get
			{
				Initialize();
				return m_Item2;
			}
			protected set { m_Item2 = value; }
		}

		public int ItemValue2
		{
			get
			{
				Initialize();
				return m_ItemValue2;
			}
			protected set { m_ItemValue2 = value; }
		}

		public int Item3
		{
			get
			{
				Initialize();
				return m_Item3;
			}
			protected set { m_Item3 = value; }
		}

		public int ItemValue3
		{
			get
			{
				Initialize();
				return m_ItemValue3;
			}
			protected set { m_ItemValue3 = value; }
		}

		public int Item4
		{
			get
			{
				Initialize();
				return m_Item4;
			}
			protected set { m_Item4 = value; }
		}

		public int ItemValue4
		{
			get
			{
				Initialize();
				return m_ItemValue4;
			}
			protected set { m_ItemValue4 = value; }
		}

		public UnitAwakenConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Queries every column once; the m_Initialized guard makes later calls return false
		/// without re-reading.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Quality = this.QueryInt("Quality");
			NeedHero = this.QueryInt("NeedHero");
			HeroQuality = this.QueryInt("HeroQuality");
			Item1 = this.QueryInt("Item1");
			ItemValue1 = this.QueryInt("ItemValue1");
			Item2 = this.QueryInt("Item2");
			ItemValue2 = this.QueryInt("ItemValue2");
			Item3 = this.QueryInt("Item3");
			ItemValue3 = this.QueryInt("ItemValue3");
			Item4 = this.QueryInt("Item4");
			ItemValue4 = this.QueryInt("ItemValue4");
			return base.Initialize();
		}
	}
}
