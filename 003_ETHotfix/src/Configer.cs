/*
 * Loads the zodiac stele table and indexes it by step. During initialization each row's Level is
 * set to the sum of StepLv over the rows visited before it, each step's StepLv is recorded as that
 * step's level count, and rows are grouped into per-step lists. GetStep maps an overall level to a
 * step, and GetConfig picks the row within a step for a level. Row fields are read lazily on first
 * property access.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class ZodiacSteleConfigCategory : ACategory<ZodiacSteleConfig>
	{
		public int MaxLevel;

		private Dictionary<int, int> m_StepLevels;
		private Dictionary<int, List<ZodiacSteleConfig>> m_StepCfgs;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_StepLevels = new Dictionary<int, int>();
			m_StepCfgs = new Dictionary<int, List<ZodiacSteleConfig>>();
			// Level is set before MaxLevel grows: StepLv 3 then 5 give Levels 0 and 3, and
			// MaxLevel ends at 8.
			dict.Foreach(key =>
			{
				var cfg = dict[key];

				m_StepLevels.TryGetValue(cfg.Step, out var level);

				cfg.SetLevel(MaxLevel);
				m_StepLevels.AddValue(cfg.Step, cfg.StepLv);
				MaxLevel += cfg.StepLv;

				if (!m_StepCfgs.ContainsKey(cfg.Step))
				{
					m_StepCfgs.Add(cfg.Step, new List<ZodiacSteleConfig>());
				}
				m_StepCfgs[cfg.Step].Add(cfg);
			});
		}

		/// <summary>
		/// Keeps the last step visited before level drops below zero; with counts {1: 10, 2: 10},
		/// level 5 gives 1, level 10 gives 2, and an empty table gives 0.
		/// </summary>
		public int GetStep(int level)
		{
			var step = 0;
			foreach (var kv in m_StepLevels)
			{
				if (level < 0)
				{
					break;
				}

				step= kv.Key;
				level -= kv.Value;
			}
			return step;
		}

		/// <summary>
		/// Unknown steps get a new empty list, not null.
		/// </summary>
		public List<ZodiacSteleConfig> GetConfigs(int step)
		{
			if (m_StepCfgs.TryGetValue(step, out var cfgs))
			{
				return cfgs;
			}
			return new List<ZodiacSteleConfig>();
		}

		/// <summary>
		/// Throws for an unknown step; otherwise returns the row before the first one whose Level
		/// is above level, or the last row: Levels 10, 12, 15 and level 13 give the row at 12.
		/// </summary>
		public ZodiacSteleConfig GetConfig(int step, int level)
		{
			var cfgs = m_StepCfgs[step];
			for (int i = 0, max = cfgs.Count; i < max; i++)
			{
				if (cfgs[i].Level > level)
				{
					return cfgs[i - 1];
				}
			}
			return cfgs.Last();
		}

		public override Type ConfigType
		{
			get { return typeof(ZodiacSteleConfig); }
		}

		public override string ConfigFile
		{
			get { return "ZodiacSteleConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

		public static ZodiacSteleConfigCategory Instance;
	}

	public class ZodiacSteleConfig : IConfig
	{
		protected string m_Name;
		protected int m_Step;
		protected int m_Star;
		protected string m_Icon;
		protected ZodiacType m_Type;
		protected int m_StepLv;
		protected int m_Group;

		public int Level { get; private set; }

		public void SetLevel(int lv)
		{
			Level = lv;
		}

		public string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
		public int Step { get { Initialize(); return m_Step; } protected set { m_Step = value; } }
		public int Star { get { Initialize(); return m_Star; } protected set { m_Star = value; } }
		public string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		public ZodiacType Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		public int StepLv { get { Initialize(); return m_StepLv; } protected set { m_StepLv = value; } }
		public int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }

		public ZodiacSteleConfig()
        {
			m_HasBonus = false;
        }

		public override bool Initialize()
		{
			if (m_Initialized) return false;
			Name = QueryString("Name");
			Step = QueryInt("Step");
			Star = QueryInt("Star");
			Icon = QueryString("Icon");
			Type = QueryEnum<ZodiacType>("Type");
			StepLv = QueryInt("StepLv");
			Group = QueryInt("Group");
			return base.Initialize();
		}
	}
}
