/*
 * Holds one hero-dust lode row: type, icon, an upgrade condition kind and value, a challenge
 * value, and three bonus slots. Each bonus slot is an item type, a count and an id. Every getter
 * calls Initialize before returning its field, so the first property read loads the whole row.
 * Later reads reuse the stored values because the m_Initialized guard returns early. The
 * constructor flags the row as having a bonus, independent of loading.
 */
namespace ETHotfix
{
    public class LodeHeroDustConfig : LodeConfig
    {

		/// <summary>
		/// These fields stay at their defaults (0, null, or the zero enum value) until the first
		/// getter triggers Initialize.
		/// </summary>
		protected int m_Type;
		protected string m_Icon;
		protected ETModel.LodeCondType m_UpgradeType;
		protected int m_UpgradeValue;
		protected int m_Challenge;
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected ETModel.ItemType m_BonusType2;
		protected int m_BonusNum2;
		protected int m_BonusId2;
		/// <summary>
		/// The third bonus slot exists only in this lode kind. The gold, source-stone and unit-exp
		/// rows stop at two slots.
		/// </summary>
		protected ETModel.ItemType m_BonusType3;
		protected int m_BonusNum3;
		protected int m_BonusId3;

		/// <summary>
		/// The getter calls Initialize on each read. After the first successful load, that call
		/// returns false at once, so repeated reads cost only the flag check.
		/// </summary>
		public override int Type
        {
			get
            {
				Initialize();

				return m_Type;
			}
			protected set
            {
				m_Type = value;
			}
		}

		public override string Icon
        {
			get
            {
				Initialize();

				return m_Icon;
			}
			protected set
            {
				m_Icon = value;
			}
		}

		public override ETModel.LodeCondType UpgradeType
        {
			get
            {
				Initialize();

				return m_UpgradeType;
			}
			protected set
            {
				m_UpgradeType = value;
			}
		}

		public override int UpgradeValue
        {
			get
            {
				Initialize();

				return m_UpgradeValue;
			}
			protected set
            {
				m_UpgradeValue = value;
			}
		}

		public override int Challenge
        {
			get
            {
				Initialize();

				return m_Challenge;
			}
			protected set
            {
				m_Challenge = value;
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

        public LodeHeroDustConfig()
        {
			// m_HasBonus is fixed here rather than read from data, so it is set before any
			// Initialize call.
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false with no work when m_Initialized is already true. Otherwise it loads
        /// fourteen values by key and returns the base result.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			// Values are written through setters, never read through getters, because a getter
			// here would re-enter Initialize.
			this.Type = QueryInt("Type");
			this.Icon = QueryString("Icon");
			this.UpgradeType = QueryEnum<ETModel.LodeCondType>("UpgradeType");
			this.UpgradeValue = QueryInt("UpgradeValue");
			this.Challenge = QueryInt("Challenge");
			this.BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusType2 = QueryEnum<ETModel.ItemType>("BonusType2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId2 = QueryInt("BonusId2");
			// Each of these three keys must also exist for the third slot; they are read the same
			// way as slots one and two.
			this.BonusType3 = QueryEnum<ETModel.ItemType>("BonusType3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId3 = QueryInt("BonusId3");

			// The base Initialize runs only after every field is filled. Its result becomes this
			// method's return value.
			return base.Initialize();
		}
	}
}
