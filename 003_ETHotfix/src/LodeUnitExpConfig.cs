/*
 * Holds one unit-experience lode row: type, icon, an upgrade condition kind and value, a challenge
 * value, and two bonus slots. Each bonus slot is an item type, a count and an id. Every public
 * getter calls Initialize, so whichever property is read first triggers a load of all fields.
 * Subsequent calls return early on the m_Initialized guard. The constructor declares that the row
 * has a bonus.
 */
namespace ETHotfix
{
    public class LodeUnitExpConfig : LodeConfig
    {

		/// <summary>
		/// Defaults (0, null, zero enum) remain here until a getter runs Initialize.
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
		/// The getter loads on demand before returning. The same pattern repeats for each property
		/// in this class.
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

        public LodeUnitExpConfig()
        {
			// m_HasBonus is set at construction time rather than from the loaded data.
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false immediately after a completed load. Otherwise it fills every field by key
        /// and returns the base result.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			// Fields are assigned via setters, never read via getters, because a getter would
			// re-enter Initialize.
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

			// The base Initialize is called last, once all eleven values are stored. The guard
			// flag is not written here.
			return base.Initialize();
		}
	}
}
