/*
 * Holds one row of the welcome-back sign theme table: No plus five numbered BonusId/BonusNum
 * slots. Each getter calls Initialize first. While m_Initialized is false, Initialize reads all
 * eleven columns by name through QueryInt into protected fields, then defers to base.Initialize.
 * No overrides the ThemeConfig member; the bonus slots are declared only here.
 */
namespace ETHotfix
{
	public class WelcomeBackSignConfig: ThemeConfig
    {
		protected int m_No;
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
				// Reading No is enough to load every bonus slot as well, because Initialize fills
				// the full row in one pass.
				this.Initialize();
				return this.m_No;
			}

			protected set
			{
				this.m_No = value;
			}
		}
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

		public WelcomeBackSignConfig()
		{
			// Flags the row as bonus-bearing, as the themed and ranked tables in this set do.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Later calls return false and leave the fields as they are. This class never sets
			// m_Initialized, so skipping depends on it being set outside this class.
			if (this.m_Initialized)
			{
				return false;
			}
			// Column names passed to QueryInt must match the table headers as written. The setters
			// are used so that no getter re-enters Initialize mid-load.
			this.No = base.QueryInt("No");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			this.BonusId2 = base.QueryInt("BonusId2");
			this.BonusNum2 = base.QueryInt("BonusNum2");
			this.BonusId3 = base.QueryInt("BonusId3");
			this.BonusNum3 = base.QueryInt("BonusNum3");
			this.BonusId4 = base.QueryInt("BonusId4");
			this.BonusNum4 = base.QueryInt("BonusNum4");
			this.BonusId5 = base.QueryInt("BonusId5");
			this.BonusNum5 = base.QueryInt("BonusNum5");
			return base.Initialize();
		}
	}
}
