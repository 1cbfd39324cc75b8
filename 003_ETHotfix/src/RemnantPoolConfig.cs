/*
 * Loads remnant pool rows and picks the active pool from the game clock. Rows with a positive
 * ServerDay form one rotating group, whose interval and unit come from the first such row.
 * GetPoolConfig computes an open time from the start of the day serverDay days before time, plus
 * LimitServerDay days. Before that open time it returns the default pool; afterwards it rotates
 * through the group's pools by the number of periods elapsed.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config((int)(ETHotfix.ConfigType.Item | ETHotfix.ConfigType.Data | ETHotfix.ConfigType.Server | ETHotfix.ConfigType.Client | ETHotfix.ConfigType.Robot))]
	public class RemnantPoolConfigCategory : ACategory<RemnantPoolConfig>
	{
		public RemnantGroupConfig Group { get; private set; }
		public int LimitServerDay = 0;
		public RemnantPoolConfig DefaultPool;
		
		public static RemnantPoolConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			// When no row has a positive ServerDay, Group stays null and LimitServerDay stays 0.
			dict.Foreach((key, value) =>
			{
				if (value.ServerDay > 0)
				{
					// Overwritten for every qualifying row, so the value from the last such row in
					// enumeration order wins.
					LimitServerDay = value.ServerDay;
					if (Group == null)
						Group = RemnantGroupConfig.Create(value);
					Group.AddConfig(value);
				}
			});

			// Looks up the row whose id is the DefaultPool constant, 1.
			DefaultPool = Get(RemnantPoolConfig.DefaultPool);
		}

		/// <summary>
		/// 从时间取池子
		/// </summary>
		public RemnantPoolConfig GetPoolConfig(int serverDay, int time)
		{
			// time < refTime means fewer than LimitServerDay days have passed since the day start
			// taken at time minus serverDay days; for example, with serverDay 2 and LimitServerDay
			// 7 that span is at most three days, so the default pool is returned.
			var refTime = GetOpenTime(serverDay, time);
			if (time < refTime)
				return DefaultPool;
			
			// The open time, not the current time, is passed on, and the group turns it into a
			// period count.
			return Group.GetConfig(refTime);
		}

		public int GetOpenTime(int serverDay, int time)
		{
			// Shifts time back by serverDay whole days, takes the start of that day, then moves
			// forward by LimitServerDay whole days.
			return DateMgr.Game.GetDayStartTime(time - serverDay * DateMgr.SECOND_OF_DAY) + LimitServerDay * DateMgr.SECOND_OF_DAY;
		}

		public int GetStep(int serverDay, int time)
		{
			var refTime = GetOpenTime(serverDay, time);
			
			return Group.GetStep(refTime);
		}
		
		/// <summary>
		/// Returns the Step of the first pool in the group whose ShowBonus lists the item, or
		/// int.MaxValue when none does, which is no smaller than any Step.
		/// </summary>
		public int GetCollectionInPool(int collection)
		{
			foreach (var poolCfg in Group.Configs)
			{
				if (poolCfg.HasCollection(collection))
				{
					return poolCfg.Step;
				}
			}

			return int.MaxValue;
		}

		public override Type ConfigType => typeof(RemnantPoolConfig);

		public override string ConfigFile => "Collection/RemnantPoolConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class RemnantPoolConfig : IConfig
	{
		public List<BonusInfo> ShowBonusInfos;

		public const int DefaultPool = 1;

		protected string m_Name;
		protected int m_Slogan;
		protected string m_SloganName;
		protected int m_Group;
		protected int m_Step;
		protected int m_ServerDay;
		protected int m_Interval;
		protected TimeUnitType m_IntervalUnit;
		protected int m_Item;
		protected int[] m_ShowBonus;
		
		/// <summary>
		/// Built on the first call and reused afterwards, so ShowBonus is not read again once the
		/// cache exists.
		/// </summary>
		public List<BonusInfo> GetShowBonus()
		{
			if (ShowBonusInfos == null)
			{
				ShowBonusInfos = new List<BonusInfo>();
				foreach (var item in ShowBonus)
				{
					ShowBonusInfos.Add(BonusInfo.Build(item, 1, 0));
				}
			}
			
			return ShowBonusInfos;
		}

		/// <summary>
		/// Linear scan of ShowBonus for an exact id match.
		/// </summary>
		public bool HasCollection(int item)
		{
			foreach (var i in ShowBonus)
			{
				if (i == item)
					return true;
			}

			return false;
		}

		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set { m_Name = value; }
		}

		public int Slogan
		{
			get
			{
				Initialize();
				return m_Slogan;
			}
			protected set { m_Slogan = value; }
		}

		public string SloganName
		{
			get
			{
				Initialize();
				return m_SloganName;
			}
			protected set { m_SloganName = value; }
		}

		public int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
		}

		public int Step
		{
			get
			{
				Initialize();
				return m_Step;
			}
			protected set { m_Step = value; }
		}

		public int ServerDay
		{
			get
			{
				Initialize();
				return m_ServerDay;
			}
			protected set { m_ServerDay = value; }
		}

		public int Interval
		{
			get
			{
				Initialize();
				return m_Interval;
			}
			protected set { m_Interval = value; }
		}

		public TimeUnitType IntervalUnit
		{
			get
			{
				Initialize();
				return m_IntervalUnit;
			}
			protected set { m_IntervalUnit = value; }
		}

		public int Item
		{
			get
			{
				Initialize();
				return m_Item;
			}
			protected set { m_Item = value; }
		}

		public int[] ShowBonus
		{
			get
			{
				Initialize();
				return m_ShowBonus;
			}
			protected set { m_ShowBonus = value; }
		}

		public RemnantPoolConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Name = QueryString("Name");
			Slogan = QueryInt("Slogan");
			SloganName = QueryString("SloganName");
			Group = QueryInt("Group");
			Step = QueryInt("Step");
			ServerDay = QueryInt("ServerDay");
			Interval = QueryInt("Interval");
			IntervalUnit = QueryEnum<TimeUnitType>("IntervalUnit");
			Item = QueryInt("Item");
			ShowBonus = QueryIntArrayS("ShowBonus");
			return base.Initialize();
		}
	}

	public class RemnantGroupConfig
	{
		private TimeUnitType m_UnitType;
		private int m_Interval;
		private int m_LimitDay;

		/// <summary>
		/// Pools in the order they were added; the rotation index in GetConfig follows this order.
		/// </summary>
		public List<RemnantPoolConfig> Configs;
		
		public static RemnantGroupConfig Create(RemnantPoolConfig cfg)
		{
			return new RemnantGroupConfig()
			{
				Configs = new List<RemnantPoolConfig>(),
				m_Interval = cfg.Interval,
				m_LimitDay = cfg.ServerDay,
				m_UnitType = cfg.IntervalUnit
			};
		}

		public void AddConfig(RemnantPoolConfig cfg)
		{
			Configs.Add(cfg);
		}

		/// <summary>
		/// Rotates through Configs by step count: with 3 pools, steps 0, 1, 2, 3, 4 map to indexes
		/// 0, 1, 2, 0, 1.
		/// </summary>
		public RemnantPoolConfig GetConfig(int refTime)
		{
			var step = GetStep(refTime);
			var index = step % Configs.Count;
			// The C# % operator keeps the sign of the dividend, so a negative step gives a
			// negative index, for example -4 % 3 = -1; that case is logged and the index is reset
			// to the first pool.
			if (index < 0)
			{
				Log.Error($"遗迹未在开启时间之前开启（默认取首个）: 时间|{DateMgr.Game.GetTimeDesc(refTime, "yyyyMMddHHmmss")} , 阶段|{step} / 池子数量|{Configs.Count}, 当前下标|{index}");
				index = 0;
			}
			
			if (Configs.Count <= index)
			{
				Log.Error($"尝试获取遗迹池子错误: 时间|{DateMgr.Game.GetTimeDesc(refTime, "yyyyMMddHHmmss")} , 阶段|{step} / 池子数量|{Configs.Count}, 当前下标|{index}");
				index = 0;
			}
			return Configs[index];
		}

		/// <summary>
		/// Counts periods up to refTime using the interval and unit copied from the group's first
		/// row in Create.
		/// </summary>
		public int GetStep(int refTime)
		{
			return DateMgr.Game.GetPeriods(refTime, m_Interval, m_UnitType);
		}
	}
}
