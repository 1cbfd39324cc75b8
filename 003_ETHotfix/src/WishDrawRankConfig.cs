/*
 * Holds one row of the wish draw rank table: a Group plus a Max/Min pair, all three overriding
 * RankBonusConfig, and five BonusId/BonusNum slots. Every getter calls Initialize. While
 * m_Initialized is false, Initialize queries the thirteen int columns by name and then returns
 * RankBonusConfig.Initialize's result. Unlike the WildPoar rank tables, the bonus slots here carry
 * no item type, and the table's category derives from RankGroupBonusConfigCategory.
 */
namespace ETHotfix
{
	public class WishDrawRankConfig: RankBonusConfig
    {
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
		/// <summary>
		/// Five slots, each only an id and a count, read as BonusIdN then BonusNumN.
		/// </summary>
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		protected int m_BonusId5;
		protected int m_BonusNum5;

		/// <summary>
		/// Group overrides a RankBonusConfig member, which the WildPoar rank configs do not do.
		/// </summary>
		public override int Group
		{
			get
			{
				this.Initialize();
				return this.m_Group;
			}

			protected set
			{
				this.m_Group = value;
			}
		}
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
		public int BonusId4
		{
			get
			{
				this.Initialize();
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
				this.Initialize();
				return this.m_BonusNum4;
			}

			protected set
			{
				this.m_BonusNum4 = value;
			}
		}
		public int BonusId5
		{
			get
			{
				this.Initialize();
				return this.m_BonusId5;
			}

			protected set
			{
				this.m_BonusId5 = value;
			}
		}
		public int BonusNum5
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum5;
			}

			protected set
			{
				this.m_BonusNum5 = value;
			}
		}

		public WishDrawRankConfig()
		{
			// Rows of this table carry a bonus.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Calls made after the flag is set return false and re-read nothing. The flag is never
			// assigned in this class.
			if (this.m_Initialized)
			{
				return false;
			}
			// Group is loaded first, before Max and Min. Order matters only for which column is
			// queried first, since each value lands in its own field.
			this.Group = base.QueryInt("Group");
			this.Max = base.QueryInt("Max");
			this.Min = base.QueryInt("Min");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			this.BonusId2 = base.QueryInt("BonusId2");
			this.BonusNum2 = base.QueryInt("BonusNum2");
			this.BonusId3 = base.QueryInt("BonusId3");
			this.BonusNum3 = base.QueryInt("BonusNum3");
			this.BonusId4 = base.QueryInt("BonusId4");
			this.BonusNum4 = base.QueryInt("BonusNum4");
			this.BonusId5 = base.QueryInt("BonusId5");
			this.BonusNum5 = base.QueryInt("BonusNum5");
			// The RankBonusConfig step runs after all thirteen columns are in place.
			return base.Initialize();
		}
	}
}
