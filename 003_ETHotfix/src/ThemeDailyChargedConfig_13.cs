/*
 * Holds one row of a daily-charged theme table as integers loaded on demand. Each getter first
 * calls Initialize, which reads eleven columns by name and stores them through the protected
 * setters, then hands off to base.Initialize. Loops, No and Cond override ThemeConfig members, so
 * they can be read through a base reference. The four BonusId/BonusNum pairs exist only on this
 * type and need a cast to reach. The m_Initialized check at the top of Initialize is what keeps
 * later reads from repeating every query.
 */
using ETModel;

namespace ETHotfix
{
    public class ThemeDailyChargedConfig_13 : ThemeConfig
    {
		/// <summary>
		/// Backing fields keep the int default of zero until Initialize copies the queried values
		/// into them.
		/// </summary>
		protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        

        public override int Loops
        {
            get
            {
                Initialize();
                return this.m_Loops;
            }
            protected set
            {
                this.m_Loops = value;
            }
        }
        public override int No
        {
            get
            {
                Initialize();
                return this.m_No;
            }
            protected set
            {
                this.m_No = value;
            }
        }
        public override int Cond
        {
            get
            {
                Initialize();
                return this.m_Cond;
            }
            protected set
            {
                this.m_Cond = value;
            }
        }
        /// <summary>
        /// Bonus slots come as pairs that share a numeric suffix, BonusIdN with BonusNumN, numbered
        /// 1 to 4 here, and each is filled from the column of the same name.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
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
                Initialize();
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
                Initialize();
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
                Initialize();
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
                Initialize();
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
                Initialize();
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
                Initialize();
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
                Initialize();
                return this.m_BonusNum4;
            }
            protected set
            {
                this.m_BonusNum4 = value;
            }
        }
        
        
        /// <summary>
        /// Sets the inherited m_HasBonus flag at construction, before any column has been read.
        /// </summary>
        public ThemeDailyChargedConfig_13()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false at once when m_Initialized is set. Otherwise it runs all eleven queries
		/// and returns whatever base.Initialize returns. The first read of, say, BonusNum2 on a new
		/// instance therefore loads the whole row. Nothing here sets the flag itself.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Assignments go through the setters, not the getters: a getter read here, with the
			// flag still unset, would call Initialize again.
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Cond = QueryInt("Cond");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId4 = QueryInt("BonusId4");
			this.BonusNum4 = QueryInt("BonusNum4");
			
            return base.Initialize();
        }
    }
}
