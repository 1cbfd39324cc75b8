/*
 * Loads relic level rows and indexes them first by Group and then by Level, so a caller can fetch
 * the row for a relic group at a given level. GetMaxLevel derives the top level from how many
 * levels a group has. Each row also offers helpers that read from or search its int-array columns.
 * Instance is set in EndInit, and row fields load lazily on the first property read.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config((int)(ETHotfix.ConfigType.Item | ETHotfix.ConfigType.Data | ETHotfix.ConfigType.Server | ETHotfix.ConfigType.Client | ETHotfix.ConfigType.Robot))]
	public class RelicLevelConfigCategory : ACategory<RelicLevelConfig>
	{
		public static RelicLevelConfigCategory Instance;
		
		private Dictionary<int, Dictionary<int, RelicLevelConfig>> m_Groups;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, Dictionary<int, RelicLevelConfig>>();
			foreach (var config in dict.Values)
			{
				if (!m_Groups.TryGetValue(config.Group, out var level))
				{
					level = new Dictionary<int, RelicLevelConfig>();
					m_Groups.Add(config.Group, level);
				}
				// Dictionary.Add throws if a group lists the same Level twice, so each (Group,
				// Level) pair must be unique.
				level.Add(config.Level, config);
			}
		}

		public RelicLevelConfig GetConfig(int id, int level)
		{
			return m_Groups.Get(id, level);
		}

		/// <summary>
		/// Derives the top level from the level count, so levels must run from 0 with no gaps: a
		/// group with levels 0, 1, 2 has Count 3 and returns 2. An unknown group returns 0, the
		/// same as a group that has only level 0.
		/// </summary>
		public int GetMaxLevel(int id)
		{
			if (!m_Groups.TryGetValue(id, out var level))
			{
				return 0;
			}

			return level.Count - 1;
		}

		public override Type ConfigType => typeof(RelicLevelConfig);

		public override string ConfigFile => "RelicLevelConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class RelicLevelConfig : IConfig
	{
		protected int m_Group;
		protected int m_Level;
		protected int m_Capacity;
		protected int[] m_Consume;
		protected int m_Period;
		protected int m_Cost;
		protected int[] m_IntArgs;
		protected int[] m_SubIntArgs;
		protected int m_Args1;
		protected string m_RelicDesc;

		/// <summary>
		/// The default index reads the first element; an index past the end of IntArgs throws
		/// IndexOutOfRangeException.
		/// </summary>
		public int GetIntArg(int index = 0)
		{
			return IntArgs[index];
		}

		public bool HasIntArg(int value)
		{
			// Linear search of IntArgs that is true when the value appears anywhere in the array.
			return Array.IndexOf(IntArgs, value) >= 0;
		}

		public int IntArgIndex(int value)
		{
			// Gives the position of the first match in IntArgs, or -1 when the value is absent.
			return Array.IndexOf(IntArgs, value);
		}

		/// <summary>
		/// Same indexing rule as GetIntArg, applied to the SubIntArgs column.
		/// </summary>
		public int GetSubIntArg(int index = 0)
		{
			return SubIntArgs[index];
		}

		/// <summary>
		/// Same indexing rule as GetIntArg, applied to the Consume column.
		/// </summary>
		public int GetConsume(int index = 0)
		{
			return Consume[index];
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

		public int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set { m_Level = value; }
		}

		public int Capacity
		{
			get
			{
				Initialize();
				return m_Capacity;
			}
			protected set { m_Capacity = value; }
		}

		public int[] Consume
		{
			get
			{
				Initialize();
				return m_Consume;
			}
			protected set { m_Consume = value; }
		}

		public int Period
		{
			get
			{
				Initialize();
				return m_Period;
			}
			protected set { m_Period = value; }
		}

		public int Cost
		{
			get
			{
				Initialize();
				return m_Cost;
			}
			protected set { m_Cost = value; }
		}

		public int[] IntArgs
		{
			get
			{
				Initialize();
				return m_IntArgs;
			}
			protected set { m_IntArgs = value; }
		}

		public int[] SubIntArgs
		{
			get
			{
				Initialize();
				return m_SubIntArgs;
			}
			protected set { m_SubIntArgs = value; }
		}

		public int Args1
		{
			get
			{
				Initialize();
				return m_Args1;
			}
			protected set { m_Args1 = value; }
		}

		public string RelicDesc
		{
			get
			{
				Initialize();
				return m_RelicDesc;
			}
			protected set { m_RelicDesc = value; }
		}

		public RelicLevelConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			Level = QueryInt("Level");
			Capacity = QueryInt("Capacity");
			Consume = QueryIntArrayS("Consume");
			Period = QueryInt("Period");
			Cost = QueryInt("Cost");
			IntArgs = QueryIntArrayS("IntArgs");
			SubIntArgs = QueryIntArrayS("SubIntArgs");
			Args1 = QueryInt("Args1");
			RelicDesc = QueryString("RelicDesc");
			return base.Initialize();
		}
	}
}
