/*
 * Holds one exchange row whose values load lazily: every public getter first calls Initialize,
 * which on its first run copies each column (No, Cond, the CostItems and CostNums int arrays, and
 * five BonusId/BonusNum pairs) into the protected backing fields through the inherited Query
 * helpers, then hands off to base.Initialize. Once m_Initialized is set, Initialize returns at
 * once and the getters only read the fields. The setters are protected and write just the field,
 * so only this class or a subclass can change a value.
 */
namespace ETHotfix
{
	public class SpringExchangeConfig: ThemeConfig
    {
		protected int m_No;
		public override int No
        {
			get { Initialize(); return  m_No; }
			protected set { m_No = value; }
		}
		
		protected int m_Cond;
		public override int Cond
        {
			get { Initialize(); return  m_Cond; }
			protected set { m_Cond = value; }
		}
		
		/// <summary>
		/// CostItems and CostNums are read with QueryIntArrayS, not QueryInt; the getter hands back
		/// the stored array itself, so a caller that writes into it changes this row's data.
		/// </summary>
		protected int[] m_CostItems;
		public override int[] CostItems
        {
			get { Initialize(); return  m_CostItems; }
			protected set { m_CostItems = value; }
		}
		
		protected int[] m_CostNums;
		public override int[] CostNums
        {
			get { Initialize(); return  m_CostNums; }
			protected set { m_CostNums = value; }
		}
		
		protected int m_BonusId1;
		public int BonusId1
        {
			get { Initialize(); return  m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
        {
			get { Initialize(); return  m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
        {
			get { Initialize(); return  m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
        {
			get { Initialize(); return  m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
        {
			get { Initialize(); return  m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
        {
			get { Initialize(); return  m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		
		protected int m_BonusId4;
		public int BonusId4
        {
			get { Initialize(); return  m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}
		
		protected int m_BonusNum4;
		public int BonusNum4
        {
			get { Initialize(); return  m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}
		
		protected int m_BonusId5;
		public int BonusId5
        {
			get { Initialize(); return  m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}
		
		protected int m_BonusNum5;
		public int BonusNum5
        {
			get { Initialize(); return  m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}
		


        /// <summary>
        /// Only marks the row with m_HasBonus = true; no column is read here, that waits for the
        /// first getter call.
        /// </summary>
        public SpringExchangeConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false when already initialized; otherwise fills every field and returns whatever
		/// base.Initialize returns, which the getters ignore. The assignments go through the
		/// setters, which never call Initialize, so there is no recursion; reading a getter here
		/// instead would re-enter this method, because nothing shown sets m_Initialized before
		/// base.Initialize.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.No = QueryInt("No");
			this.Cond = QueryInt("Cond");
			this.CostItems = QueryIntArrayS("CostItems");
			this.CostNums = QueryIntArrayS("CostNums");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId4 = QueryInt("BonusId4");
			this.BonusNum4 = QueryInt("BonusNum4");
			this.BonusId5 = QueryInt("BonusId5");
			this.BonusNum5 = QueryInt("BonusNum5");
			return base.Initialize();
		}		
	}
}
