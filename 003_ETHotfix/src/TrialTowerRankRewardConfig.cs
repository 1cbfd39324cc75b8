/*
 * Holds one row of the trial tower rank reward table: a storey, a single/all flag, ten per-rank
 * reward arrays and an all-player reward array. Every property getter calls Initialize first, so a
 * row is filled from its source on first read, and the guard in Initialize keeps later reads from
 * querying again. GetRankBonusInfoByKey reads a reward array by column name and turns it into
 * BonusInfo entries. TrialTowerRankRewardConfigCategory reads IsSingle and Storey to index these
 * rows.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class TrialTowerRankRewardConfig : IConfig
	{
		protected int m_Storey;

		protected bool m_IsSingle;

		protected int[] m_Reward1;

		protected int[] m_Reward2;

		protected int[] m_Reward3;

		protected int[] m_Reward4;

		protected int[] m_Reward5;

		protected int[] m_Reward6;

		protected int[] m_Reward7;

		protected int[] m_Reward8;

		protected int[] m_Reward9;

		protected int[] m_Reward10;

		protected int[] m_AllReward;

		/// <summary>
		/// Picks the AllReward column when isAllPlayer is true, otherwise the column named Reward
		/// plus rank (rank 3 reads Reward3), and reads it from DB rather than from the cached
		/// m_Reward fields.
		/// </summary>
		public List<BonusInfo> GetRankBonusInfoByKey(bool isAllPlayer, int rank = 0)
		{
			List<BonusInfo> list = new List<BonusInfo>();
			int[] array;
			if (isAllPlayer)
			{
				array = DB.QueryIntArray("AllReward", false);
			}
			else
			{
				array = DB.QueryIntArray(string.Format("Reward{0}", rank), false);
			}
			// Only a non-empty, even-length array is decoded; anything else logs a warning with
			// the row Id, the flag and the rank, and the caller gets an empty list.
			if (array != null && array.Length != 0 && array.Length % 2 == 0)
			{
				// num holds the pending first element of a pair, and 0 means none is pending. For
				// [1001, 50, 1002, 20] it builds (1001, 50) and then (1002, 20).
				int num = 0;
				foreach (int num2 in array)
				{
					if (num == 0)
					{
						num = num2;
					}
					else
					{
						list.Add(BonusInfo.Build(num, num2, 0L));
						num = 0;
					}
				}
			}
			else
			{
				Log.Warning(string.Format("TrialTowerRankRewardConfig配置为空，检查是否配置或者重写: {0}:{1}:{2}", Id, isAllPlayer, rank));
			}
			return list;
		}

		public int Storey
		{
			get
			{
				Initialize();
				return m_Storey;
			}
			protected set { m_Storey = value; }
		}

		public bool IsSingle
		{
			get
			{
				Initialize();
				return m_IsSingle;
			}
			protected set { m_IsSingle = value; }
		}

		public int[] Reward1
		{
			get
			{
				Initialize();
				return m_Reward1;
			}
			protected set { m_Reward1 = value; }
		}

		public int[] Reward2
		{
			get
			{
				Initialize();
				return m_Reward2;
			}
			protected set { m_Reward2 = value; }
		}

		public int[] Reward3
		{
			get
			{
				Initialize();
				return m_Reward3;
			}
			protected set { m_Reward3 = value; }
		}

		public int[] Reward4
		{
			get
			{
				Initialize();
				return m_Reward4;
			}
			protected set { m_Reward4 = value; }
		}

		public int[] Reward5
		{
			get
			{
				Initialize();
				return m_Reward5;
			}
			protected set { m_Reward5 = value; }
		}

		public int[] Reward6
		{
			get
			{
				Initialize();
				return m_Reward6;
			}
			protected set { m_Reward6 = value; }
		}

		public int[] Reward7
		{
			get
			{
				Initialize();
				return m_Reward7;
			}
			protected set { m_Reward7 = value; }
		}

		public int[] Reward8
		{
			get
			{
				Initialize();
				return m_Reward8;
			}
			protected set { m_Reward8 = value; }
		}

		public int[] Reward9
		{
			get
			{
				Initialize();
				return m_Reward9;
			}
			protected set { m_Reward9 = value; }
		}

		public int[] Reward10
		{
			get
			{
				Initialize();
				return m_Reward10;
			}
			protected set { m_Reward10 = value; }
		}

		public int[] AllReward
		{
			get
			{
				Initialize();
				return m_AllReward;
			}
			protected set { m_AllReward = value; }
		}

		public TrialTowerRankRewardConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Fills every field through the protected setters; once m_Initialized is set, further
		/// calls return false without querying again.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Storey = this.QueryInt("Storey");
			IsSingle = this.QueryBoolean("IsSingle");
			Reward1 = this.QueryIntArrayS("Reward1");
			Reward2 = this.QueryIntArrayS("Reward2");
			Reward3 = this.QueryIntArrayS("Reward3");
			Reward4 = this.QueryIntArrayS("Reward4");
			Reward5 = this.QueryIntArrayS("Reward5");
			Reward6 = this.QueryIntArrayS("Reward6");
			Reward7 = this.QueryIntArrayS("Reward7");
			Reward8 = this.QueryIntArrayS("Reward8");
			Reward9 = this.QueryIntArrayS("Reward9");
			Reward10 = this.QueryIntArrayS("Reward10");
			AllReward = this.QueryIntArrayS("AllReward");
			return base.Initialize();
		}
	}
}
