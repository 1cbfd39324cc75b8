/*
 * Holds one row of the WildPoar legion daily rank bonus table. It has a Max/Min pair that
 * overrides RankBonusConfig, plus three bonus slots, each an ETModel.ItemType, a count and an id.
 * Getters call Initialize. While m_Initialized is false, Initialize pulls all eleven columns by
 * name, with the types via QueryEnum<ETModel.ItemType>, then hands off to
 * RankBonusConfig.Initialize. The weekly legion and daily player tables in this set use the same
 * layout.
 */
namespace ETHotfix
{
	public class WildPoarLegionDailyRankConfig: RankBonusConfig
    {
		protected int m_Max;
		protected int m_Min;
		/// <summary>
		/// Each slot keeps its type, count and id in separate fields. Unlike the sign and draw
		/// tables, the count is declared and read before the id.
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
		/// Max and Min override RankBonusConfig members, so code working through the base type
		/// reads this table's values.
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

		public WildPoarLegionDailyRankConfig()
		{
			// Rows of this table report a bonus, like the other RankBonusConfig tables here.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// A second call returns false without touching the fields. m_Initialized is not
			// assigned in this class, so that guard relies on it being set outside this class.
			if (this.m_Initialized)
			{
				return false;
			}
			// Assigning through the setters avoids calling a getter, which would run Initialize
			// again before this method returns.
			this.Max = base.QueryInt("Max");
			this.Min = base.QueryInt("Min");
			// The bonus type is parsed into the enum by QueryEnum. How a column with an unknown
			// name is handled is up to that helper.
			this.BonusType1 = base.QueryEnum<ETModel.ItemType>("BonusType1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.BonusType2 = base.QueryEnum<ETModel.ItemType>("BonusType2");
			this.BonusNum2 = base.QueryInt("BonusNum2");
			this.BonusId2 = base.QueryInt("BonusId2");
			this.BonusType3 = base.QueryEnum<ETModel.ItemType>("BonusType3");
			this.BonusNum3 = base.QueryInt("BonusNum3");
			this.BonusId3 = base.QueryInt("BonusId3");
			// The RankBonusConfig step runs only after all eleven columns are stored.
			return base.Initialize();
		}
	}
}
