/*
 * Holds one row of the second market draw table. It has the same Loops, No, Name, Cond and Diamond
 * fields as MarketDrawConfig but only one bonus, an id and a count. Getters load the row lazily
 * through Initialize, and the constructor marks it as having a bonus.
 */
namespace ETHotfix
{
    public class MarketDrawConfig_2 : ThemeConfig
    {

		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Cond;
		protected int m_Diamond;
		protected int m_BonusId1;
		protected int m_BonusNum1;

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
		/// Diamond and the bonus fields are declared here only, so code holding a ThemeConfig
		/// reference must cast to this type to read them.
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

        public MarketDrawConfig_2()
        {
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it stores seven values by key through setters and
        /// returns the base Initialize result.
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

			return base.Initialize();
		}
	}
}
