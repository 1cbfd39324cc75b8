/*
 * Loads the question-pool table and indexes its questions by group and then by Index. After base
 * loading, OnInitialized builds this nested map, which the other queries read. Those queries fetch
 * one question, count a group, list group numbers, or list a group's rows and their indexes. Each
 * row parses its question text, answer and four options lazily on first property access, and
 * GetOption maps option numbers 1 to 4 to those texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeQuestionPoolConfigCategory : ACategory<ThemeQuestionPoolConfig>
	{
		/// <summary>
		/// Outer key is Group and inner key is the question's Index; filled once in OnInitialized.
		/// </summary>
		private Dictionary<int, Dictionary<int, ThemeQuestionPoolConfig>> m_Groups;

		public static ThemeQuestionPoolConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Groups = new Dictionary<int, Dictionary<int, ThemeQuestionPoolConfig>>();
			foreach (var config in dict.Values)
			{
				if (!m_Groups.TryGetValue(config.Group, out var configs))
				{
					configs = new Dictionary<int, ThemeQuestionPoolConfig>();
					m_Groups.Add(config.Group, configs);
				}
				// A repeated Index within one group makes Dictionary.Add throw and aborts
				// initialisation.
				configs.Add(config.Index, config);
			}
		}

		public ThemeQuestionPoolConfig GetConfig(int group, int index)
		{
			return CollectionHelper.Get(m_Groups, group, index);
		}

		/// <summary>
		/// Returns how many questions the group holds, or 0 for an unknown group; this equals the
		/// highest Index only when indexes run contiguously from 1.
		/// </summary>
		public int GetMaxIndex(int group)
		{
			if (!m_Groups.TryGetValue(group, out var configs))
			{
				return 0;
			}
			return configs.Count;
		}

		/// <summary>
		/// Builds a new list of group ids on each call, so callers may modify it freely.
		/// </summary>
		public List<int> GetGroups()
		{
			return m_Groups.Keys.ToList();
		}
		/// <summary>
		/// Returns a new list of the group's rows, or null for an unknown group.
		/// </summary>
		public List<ThemeQuestionPoolConfig> GetConfigs(int group)
		{
			if (!m_Groups.TryGetValue(group, out var configs))
			{
				return null;
			}

			return configs.Values.ToList();
		}
		/// <summary>
		/// 获取指定题库组的题目编号
		/// </summary>
		public List<int> GetGroupKeys(int group)
		{
			if (!m_Groups.TryGetValue(group, out var value))
			{
				return null;
			}

			var keys = new List<int>();
			foreach (var pool in value.Values)
			{
				keys.Add(pool.Index);
			}

			return keys;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(ThemeQuestionPoolConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeQuestionPoolConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Instance is assigned only after base EndInit has run.
			Instance = this;
		}
	}
	public class ThemeQuestionPoolConfig: IConfig
	{
		protected int m_Group;
		public int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}
		protected int m_Index;
		public int Index
		{
			get
			{
				Initialize();
				return m_Index;
			}
			protected set
			{
				m_Index = value;
			}
		}
		protected string m_Question;
		public string Question
		{
			get
			{
				Initialize();
				return m_Question;
			}
			protected set
			{
				m_Question = value;
			}
		}
		protected int m_Answer;
		public int Answer
		{
			get
			{
				Initialize();
				return m_Answer;
			}
			protected set
			{
				m_Answer = value;
			}
		}
		protected string m_Option_1;
		public string Option_1
		{
			get
			{
				Initialize();
				return m_Option_1;
			}
			protected set
			{
				m_Option_1 = value;
			}
		}
		protected string m_Option_2;
		public string Option_2
		{
			get
			{
				Initialize();
				return m_Option_2;
			}
			protected set
			{
				m_Option_2 = value;
			}
		}
		protected string m_Option_3;
		public string Option_3
		{
			get
			{
				Initialize();
				return m_Option_3;
			}
			protected set
			{
				m_Option_3 = value;
			}
		}
		protected string m_Option_4;
		public string Option_4
		{
			get
			{
				Initialize();
				return m_Option_4;
			}
			protected set
			{
				m_Option_4 = value;
			}
		}

		/// <summary>
		/// Options are numbered 1 to 4; any other number, including 0, returns an empty string
		/// rather than null.
		/// </summary>
		public string GetOption(int index)
		{
			switch (index)
			{
				case 1:
					return Option_1;
				case 2:
					return Option_2;
				case 3:
					return Option_3;
				case 4:
					return Option_4;
				default:
					return string.Empty;
			}
		}

		public ThemeQuestionPoolConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Returns false without re-parsing once initialised; the first call reads all eight
			// columns.
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			Index = QueryInt("Index");
			Question = QueryString("Question");
			Answer = QueryInt("Answer");
			Option_1 = QueryString("Option_1");
			Option_2 = QueryString("Option_2");
			Option_3 = QueryString("Option_3");
			Option_4 = QueryString("Option_4");
			return base.Initialize();
		}
	}
}
