/*
 * Loads the Theme/YummyDrawRankConfig table as rank-band reward rows. Its category carries a
 * different Config attribute value from the theme task tables and derives from the rank group
 * bonus category. After base EndInit it registers itself in the static Instance. Each row exposes
 * Group, Max, Min and five bonus id/count pairs. Every getter calls Initialize first, so the first
 * read of any property fills all thirteen fields through QueryInt, and later reads return the
 * stored values.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(1073742080)]
    public class YummyDrawRankConfigCategory : RankGroupBonusConfigCategory
    {
		/// <summary>
		/// Null until EndInit completes. Code that reads it before the config load would get null.
		/// </summary>
		public static YummyDrawRankConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyDrawRankConfig);
		public override string ConfigFile => "Theme/YummyDrawRankConfig";
			
		public override void EndInit()
		{
			// Instance is assigned only after base.EndInit returns, so it never refers to a
			// category whose base setup threw.
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyDrawRankConfig : RankBonusConfig
    {
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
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

		public override int Group
		{
			get
			{
				// Every getter routes through Initialize, so no field is returned before the row
				// has been loaded once.
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		/// <summary>
		/// Max and Min are taken exactly as read. Nothing here checks that Min is at most Max.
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

		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}

		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}

		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}

		public YummyDrawRankConfig()
		{
            // Marks every row of this table as carrying bonus data before any column is read.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// A second call returns false immediately, so repeated property reads do not re-query
			// the row.
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			// The bonuses come in five id/count pairs. BonusNumN belongs to BonusIdN for N from 1
			// to 5.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
			// The base result becomes this method's result only on the first, loading call.
			return base.Initialize();
		}
    }
}
