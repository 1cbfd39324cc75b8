/*
 * Holds one gold lode row: a type number, an icon, an upgrade condition made of a kind and a
 * value, a challenge value, and two bonus slots. Each bonus slot has an item type, a count and an
 * id. Every public getter calls Initialize first. The first read of any property therefore loads
 * all fields at once through the Query* lookups, and later reads return the stored fields. The
 * constructor marks the row as carrying a bonus before anything is loaded.
 */
namespace ETHotfix
{
    public class LodeGoldConfig : LodeConfig
    {

		/// <summary>
		/// These backing fields are written only through the protected setters inside Initialize.
		/// Until a getter first runs, they hold defaults: 0, null, or the enum's zero value.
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
		/// This override routes reads through lazy loading. Every property below follows the same
		/// get-then-Initialize pattern.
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

        public LodeGoldConfig()
        {
			// The flag is set in the constructor rather than in Initialize, so it holds its value
			// even if no property is ever read.
			this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false without reloading once m_Initialized is set. Otherwise it assigns every
        /// field and returns whatever the base Initialize returns. Only setters are used here.
        /// Reading a getter in this method would call Initialize again before the guard could stop
        /// it.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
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

			// The base call runs last, after all eleven fields are assigned. This method never
			// sets m_Initialized itself.
			return base.Initialize();
		}
	}
}
