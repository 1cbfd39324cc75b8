/*
 * Holds one lucky-code rank tier: Max and Min bounds and a single bonus as an id and a count.
 * There is no item type field. Getters load the tier lazily through Initialize. The constructor
 * marks the tier as having a bonus.
 */
namespace ETHotfix
{
    public class LuckyCodeRankConfig : RankBonusConfig
    {

		protected int m_Max;
		protected int m_Min;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public override int Max
        {
			get
            {
				Initialize();

				return m_Max;
			}
			protected set
            {
				m_Max = value;
			}
		}

		public override int Min
        {
			get
            {
				Initialize();

				return m_Min;
			}
			protected set
            {
				m_Min = value;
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

        public LuckyCodeRankConfig()
        {
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it reads four values by key through setters and
        /// returns the base Initialize result.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			this.Max = QueryInt("Max");
			this.Min = QueryInt("Min");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");

			return base.Initialize();
		}
	}
}
