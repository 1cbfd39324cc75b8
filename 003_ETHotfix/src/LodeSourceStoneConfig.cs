/*
 * Holds one source-stone lode row: type, icon, an upgrade condition kind and value, a challenge
 * value, and two bonus slots. Each bonus slot is an item type, a count and an id. All getters call
 * Initialize first. The first property read loads every field through typed Query* lookups, and
 * later reads hit the early-return guard. The row is marked as having a bonus in the constructor.
 */
namespace ETHotfix
{
    public class LodeSourceStoneConfig : LodeConfig
    {

		/// <summary>
		/// These are filled only inside Initialize. Before that, reading them directly gives 0,
		/// null or the zero enum value.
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
		/// This is the lazy-loading pattern used by every property in this class. The getter loads
		/// first and then returns the field.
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

        public LodeSourceStoneConfig()
        {
			// m_HasBonus is assigned at construction, so it needs no Initialize call.
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Loads each value exactly once while m_Initialized stays set. A repeat call returns
        /// false, and the first call returns the base Initialize result.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			// Only setters are used here. A getter would invoke Initialize again before the guard
			// could take effect.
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

			// The base step runs after all eleven fields are set. This method does not change
			// m_Initialized.
			return base.Initialize();
		}
	}
}
