/*
 * Holds one market draw row: Loops, No, Name, Cond, a Diamond amount, and two bonuses, each an id
 * and a count. Every getter calls Initialize first, so the first read of any property loads all
 * nine values. Later reads return the stored fields after the guard returns early. The constructor
 * marks the row as carrying a bonus.
 */
namespace ETHotfix
{
    public class MarketDrawConfig : ThemeConfig
    {

		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Cond;
		protected int m_Diamond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;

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

		/// <summary>
		/// Diamond and the bonus fields are added in this class rather than overriding base
		/// members, so they are not reachable through a ThemeConfig reference.
		/// </summary>
		public int Diamond
        {
			get
            {
				Initialize();

				return m_Diamond;
			}
			protected set
            {
				m_Diamond = value;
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

        public MarketDrawConfig()
        {
			// The bonus flag is set at construction, before any loading.
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false when m_Initialized is set. Otherwise it loads nine values through setters
        /// and returns the base Initialize result. A getter used here would call Initialize again.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Cond = QueryInt("Cond");
			this.Diamond = QueryInt("Diamond");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");

			// The base step runs after all fields are stored. This method does not set the guard
			// flag itself.
			return base.Initialize();
		}
	}
}
