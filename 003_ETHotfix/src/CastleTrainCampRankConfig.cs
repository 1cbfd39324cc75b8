/*
 * Loads rank-band bonus rows from the CastleTrainCampRankConfig table. The category tells the
 * loader which row type and file to use and, once base.EndInit finishes, exposes itself through
 * the static Instance. Each row reads Max, Min and three bonus id/count pairs lazily: any getter
 * calls Initialize, which on its first run queries every column by name and then calls
 * base.Initialize.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class CastleTrainCampRankConfigCategory : RankBonusConfigCategory
	{
		public static CastleTrainCampRankConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get
			{
				return typeof (CastleTrainCampRankConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "CastleTrainCampRankConfig";
			}
		}

		/// <summary>
		/// Instance is assigned only after base.EndInit returns, so it stays null until this
		/// category has finished its base setup.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

	}

	/// <summary>
	/// 城堡兔比赛排行
	/// </summary>
	public class CastleTrainCampRankConfig : RankBonusConfig
	{
		// 最高排名
		protected int m_Max;
		// 最低排名
		protected int m_Min;
		// 奖励物品id1
		protected int m_BonusId1;
		// 奖励数量1
		protected int m_BonusNum1;
		// 奖励物品id2
		protected int m_BonusId2;
		// 奖励数量2
		protected int m_BonusNum2;
		// 奖励物品id3
		protected int m_BonusId3;
		// 奖励数量3
		protected int m_BonusNum3;


		// 最高排名
		public override int Max
		{
			// Max and Min override RankBonusConfig members, so code holding only the base type
			// still triggers this row's lazy Initialize when it reads them.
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

		// 最低排名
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

		// 奖励物品id1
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

		// 奖励数量1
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

		// 奖励物品id2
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

		// 奖励数量2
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

		// 奖励物品id3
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

		// 奖励数量3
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

        public CastleTrainCampRankConfig()
        {
			// True here because each rank row carries three bonus item id/count columns.
			m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Repeat calls return false without touching the fields; the first call's result comes
            // from base.Initialize.
            if (m_Initialized)
            {
                return false;
            }

			// These assignments go through the protected setters, which do not call Initialize, so
			// filling the fields here cannot recurse back into this method.
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
