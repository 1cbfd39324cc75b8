/*
 * Holds one weekly luck bonus tier: the Max and Min bounds, plus three bonus slots. Each bonus
 * slot is an item type, an id and a count. Each getter calls Initialize first, so the first read
 * of any property loads the whole tier. Later reads are stopped early by the m_Initialized check.
 * The constructor marks the tier as carrying a bonus.
 */
namespace ETHotfix
{
    public class LuckWeeklyBonusConfig : RankBonusConfig
    {

		/// <summary>
		/// Max and Min override the base bounds. They are stored exactly as loaded, and no ordering
		/// between them is enforced in this class.
		/// </summary>
		protected int m_Max;
		protected int m_Min;
		/// <summary>
		/// Within each slot, fields are declared as type, id, count. The lode configs use type,
		/// count, id. Keys are read by name, so this order does not affect loading.
		/// </summary>
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected ETModel.ItemType m_BonusType2;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected ETModel.ItemType m_BonusType3;
		protected int m_BonusId3;
		protected int m_BonusNum3;

		/// <summary>
		/// The getter loads on first access. Every property below repeats this pattern.
		/// </summary>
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

		public ETModel.ItemType BonusType1
        {
			get
            {
				Initialize();

				return m_BonusType1;
			}
			protected set
            {
				m_BonusType1 = value;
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

		public ETModel.ItemType BonusType2
        {
			get
            {
				Initialize();

				return m_BonusType2;
			}
			protected set
            {
				m_BonusType2 = value;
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

		public ETModel.ItemType BonusType3
        {
			get
            {
				Initialize();

				return m_BonusType3;
			}
			protected set
            {
				m_BonusType3 = value;
			}
		}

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

        public LuckWeeklyBonusConfig()
        {
			// The bonus flag is set at construction and does not depend on loaded values.
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false when already loaded. Otherwise it assigns all eleven values by key and
        /// returns the base Initialize result. Only setters are used, since a getter here would
        /// call Initialize again.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			this.Max = QueryInt("Max");
			this.Min = QueryInt("Min");
			this.BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusType2 = QueryEnum<ETModel.ItemType>("BonusType2");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusType3 = QueryEnum<ETModel.ItemType>("BonusType3");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");

			// The base call comes after every field is filled. This method never sets
			// m_Initialized.
			return base.Initialize();
		}
	}
}
