/*
 * Holds one row of the WildPoar player daily rank bonus table: Max and Min that override
 * RankBonusConfig, and three bonus slots each made of an ETModel.ItemType, a count and an id.
 * Access is lazy; each getter calls Initialize. While m_Initialized is false, Initialize reads the
 * eleven columns by name, the slot types with QueryEnum<ETModel.ItemType> and the rest with
 * QueryInt, then defers to RankBonusConfig.Initialize.
 */
namespace ETHotfix
{
	public class WildPoarPlayerDailyRankConfig: RankBonusConfig
    {
		protected int m_Max;
		protected int m_Min;
		/// <summary>
		/// Three slots, numbered 1 to 3. A slot's type, count and id come from columns named
		/// BonusTypeN, BonusNumN and BonusIdN.
		/// </summary>
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected ETModel.ItemType m_BonusType2;
		protected int m_BonusNum2;
		protected int m_BonusId2;
		protected ETModel.ItemType m_BonusType3;
		protected int m_BonusNum3;
		protected int m_BonusId3;

		/// <summary>
		/// Because this overrides the RankBonusConfig member, base-typed callers also load the row
		/// on first read.
		/// </summary>
		public override int Max
		{
			get
			{
				this.Initialize();
				return this.m_Max;
			}

			protected set
			{
				this.m_Max = value;
			}
		}
		public override int Min
		{
			get
			{
				this.Initialize();
				return this.m_Min;
			}

			protected set
			{
				this.m_Min = value;
			}
		}

		public ETModel.ItemType BonusType1
		{
			get
			{
				this.Initialize();
				return this.m_BonusType1;
			}

			protected set
			{
				this.m_BonusType1 = value;
			}
		}

		public int BonusNum1
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum1;
			}

			protected set
			{
				this.m_BonusNum1 = value;
			}
		}

		public int BonusId1
		{
			get
			{
				this.Initialize();
				return this.m_BonusId1;
			}

			protected set
			{
				this.m_BonusId1 = value;
			}
		}

		public ETModel.ItemType BonusType2
		{
			get
			{
				this.Initialize();
				return this.m_BonusType2;
			}

			protected set
			{
				this.m_BonusType2 = value;
			}
		}

		public int BonusNum2
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum2;
			}

			protected set
			{
				this.m_BonusNum2 = value;
			}
		}

		public int BonusId2
		{
			get
			{
				this.Initialize();
				return this.m_BonusId2;
			}

			protected set
			{
				this.m_BonusId2 = value;
			}
		}

		public ETModel.ItemType BonusType3
		{
			get
			{
				this.Initialize();
				return this.m_BonusType3;
			}

			protected set
			{
				this.m_BonusType3 = value;
			}
		}

		public int BonusNum3
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum3;
			}

			protected set
			{
				this.m_BonusNum3 = value;
			}
		}

		public int BonusId3
		{
			get
			{
				this.Initialize();
				return this.m_BonusId3;
			}

			protected set
			{
				this.m_BonusId3 = value;
			}
		}

		public WildPoarPlayerDailyRankConfig()
		{
			// Rows here report a bonus, as in the other WildPoar rank tables.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// After the flag is set, calls return false and the fields keep their first values.
			// Setting the flag is left to code outside this class.
			if (this.m_Initialized)
			{
				return false;
			}
			// The setters store each column without calling Initialize, which a getter would do.
			this.Max = base.QueryInt("Max");
			this.Min = base.QueryInt("Min");
			// The type columns go through QueryEnum, while count and id go through QueryInt.
			this.BonusType1 = base.QueryEnum<ETModel.ItemType>("BonusType1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.BonusType2 = base.QueryEnum<ETModel.ItemType>("BonusType2");
			this.BonusNum2 = base.QueryInt("BonusNum2");
			this.BonusId2 = base.QueryInt("BonusId2");
			this.BonusType3 = base.QueryEnum<ETModel.ItemType>("BonusType3");
			this.BonusNum3 = base.QueryInt("BonusNum3");
			this.BonusId3 = base.QueryInt("BonusId3");
			// The base result is returned only after every slot is stored.
			return base.Initialize();
		}
	}
}
