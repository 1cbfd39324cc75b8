/*
 * Holds one row of draw settings, a unit id and four boolean box flags, loaded on demand. Every
 * property getter calls Initialize() first, so the first read of any property fills all five
 * fields from their named columns, and later reads return the stored values.
 */
using ETModel;
namespace ETHotfix
{
	public class HeroSpiritDrawConfig : IConfig
	{
				protected int m_UnitId;
		protected bool m_Box1;
		protected bool m_Box2;
		protected bool m_Box3;
		protected bool m_Box4;
		public int UnitId
		{
				get
				{
						Initialize();
						return m_UnitId;
				}
				protected set
				{
						m_UnitId = value;
				}
		}
		public bool Box1
		{
				get
				{
						Initialize();
						return m_Box1;
				}
				protected set
				{
						m_Box1 = value;
				}
		}
		public bool Box2
		{
				get
				{
						Initialize();
						return m_Box2;
				}
				protected set
				{
						m_Box2 = value;
				}
		}
		public bool Box3
		{
				get
				{
						Initialize();
						return m_Box3;
				}
				protected set
				{
						m_Box3 = value;
				}
		}
		public bool Box4
		{
				get
				{
						Initialize();
						return m_Box4;
				}
				protected set
				{
						m_Box4 = value;
				}
		}

		public HeroSpiritDrawConfig()
		{
			// False here, while the gift, shop and other rows in these files that carry
			// BonusId/BonusNum columns set it true.
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				if (m_Initialized)
				{
						return false;
				}
				UnitId = QueryInt("UnitId");
		Box1 = QueryBoolean("Box1");
		Box2 = QueryBoolean("Box2");
		Box3 = QueryBoolean("Box3");
		Box4 = QueryBoolean("Box4");

				return base.Initialize();
		}
		
	}
}
