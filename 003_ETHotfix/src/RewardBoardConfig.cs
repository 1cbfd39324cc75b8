/*
 * Loads reward board rows and builds weight lists with one entry per row, in dict's enumeration
 * order, so each position lines up with a row. With no filters, GetWeights returns the cached list
 * of all configured weights. A quality filter keeps only rows of that quality. The red, diamond,
 * createDay and reward-type limits set excluded rows' weights to 0 instead of removing them, so
 * positions still match the rows.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config((int)(ETHotfix.ConfigType.Item | ETHotfix.ConfigType.Data | ETHotfix.ConfigType.Server | ETHotfix.ConfigType.Client | ETHotfix.ConfigType.Robot))]
	public class RewardBoardConfigCategory : ACategory<RewardBoardConfig>
	{
		List<int> m_Weights;

		public static RewardBoardConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			m_Weights = new List<int>();
			
			base.OnInitialized();
			// Cached unfiltered weights, in the same row order that the filtered lists in
			// GetWeights use.
			dict.Foreach((key, value) =>
			{
				m_Weights.Add(value.Weight);
			});
		}
		
		public List<int> GetWeights(int quality = 0, int redLimit = 0, int diamondLimit = 0, int createDay = 0, HashSet<int> types = null)
		{
			// 存在类型限制
			bool existTypeLimit = types != null && types.Count > 0;
			// Quality mode ignores redLimit, diamondLimit and createDay: with quality 3, each row
			// gets its Weight if its Quality casts to 3 and 0 otherwise, and rows outside a
			// non-empty types set get 0 either way.
			if (quality != 0)
			{
				var list = new List<int>();
				dict.Foreach((key, value) =>
				{
					if (existTypeLimit && !types.Contains(value.RewardId))
					{
						list.Add(0);
						return false;
					}

					if (((int)value.Quality) == quality)
					{
						list.Add(value.Weight);
					}
					else
					{
						list.Add(0);
					}
					return false;
				});
				return list;
			}
			
			// 需要动态修改
			bool createDayLimit = createDay > 0 && createDay <= 3; // 创建时间小于等于3天的修改数据
			// A negative redLimit or diamondLimit still selects this path, but on its own it sets
			// no weight to 0, because the checks below test for values above 0.
			if ((redLimit != 0 || diamondLimit != 0) || existTypeLimit || createDayLimit)
			{
				var list = new List<int>();
				dict.Foreach((key, value) =>
				{
					if (existTypeLimit && !types.Contains(value.RewardId))
					{
						list.Add(0);
						return false;
					}

					// Only Red rows are adjusted: they get 0 when createDay is 1 to 3, when
					// redLimit is positive, or when diamondLimit is positive and the reward id is
					// 1002. For example, redLimit 0, diamondLimit 5 and createDay 10 set only the
					// Red rows rewarding 1002 to 0.
					if (value.Quality == Quality.Red)
					{
						if (createDayLimit)
						{
							list.Add(0);
						}
						else if (redLimit > 0)
						{
							list.Add(0);
						}
						else if (diamondLimit > 0 && value.RewardId == 1002) 
						{
							// 钻石池子里的红物品去掉
							list.Add(0);
						}
						else
						{
							list.Add(value.Weight);
						}
					}
					else
					{
						list.Add(value.Weight);
					}
					return false;
				});
				return list;
			}
			
			// No filter is active, so the shared cached list itself is returned.
			return m_Weights;
		}

		public override Type ConfigType => typeof(RewardBoardConfig);

		public override string ConfigFile => "RewardBoardConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class RewardBoardConfig : IConfig
	{
		protected Quality m_Quality;
		protected int m_Weight;
		protected int m_Time;
		protected int m_NeedAmount;
		protected int[] m_NeedQuality;
		protected int[] m_NeedRace;
		protected int m_RewardId;
		protected int m_RewardNum;

		public Quality Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set { m_Quality = value; }
		}

		public int Weight
		{
			get
			{
				Initialize();
				return m_Weight;
			}
			protected set { m_Weight = value; }
		}

		public int Time
		{
			get
			{
				Initialize();
				return m_Time;
			}
			protected set { m_Time = value; }
		}

		public int NeedAmount
		{
			get
			{
				Initialize();
				return m_NeedAmount;
			}
			protected set { m_NeedAmount = value; }
		}

		public int[] NeedQuality
		{
			get
			{
				Initialize();
				return m_NeedQuality;
			}
			protected set { m_NeedQuality = value; }
		}

		public int[] NeedRace
		{
			get
			{
				Initialize();
				return m_NeedRace;
			}
			protected set { m_NeedRace = value; }
		}

		public int RewardId
		{
			get
			{
				Initialize();
				return m_RewardId;
			}
			protected set { m_RewardId = value; }
		}

		public int RewardNum
		{
			get
			{
				Initialize();
				return m_RewardNum;
			}
			protected set { m_RewardNum = value; }
		}

		public RewardBoardConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Quality = QueryEnum<Quality>("Quality");
			Weight = QueryInt("Weight");
			Time = QueryInt("Time");
			NeedAmount = QueryInt("NeedAmount");
			NeedQuality = QueryIntArrayS("NeedQuality");
			NeedRace = QueryIntArrayS("NeedRace");
			RewardId = QueryInt("RewardId");
			RewardNum = QueryInt("RewardNum");
			return base.Initialize();
		}
	}
}
