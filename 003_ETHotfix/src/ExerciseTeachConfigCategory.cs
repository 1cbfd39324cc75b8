/*
 * Groups teaching row Ids by Type once loading finishes and reports how many tip pages a row has;
 * Instance is published after base EndInit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741824)]
	public class ExerciseTeachConfigCategory : ACategory<ExerciseTeachConfig>
	{
		private Dictionary<int, List<int>> m_Dictionary;
		public static ExerciseTeachConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dictionary = new Dictionary<int, List<int>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.Type))
				{
					m_Dictionary.Add(value.Type, new List<int>());
				}

				// Ids are appended in the order that dict.Foreach yields them.
				m_Dictionary[value.Type].Add(value.Id);
			});
		}

		public List<int> GetConfigs(ExerciseType type)
		{
			if (m_Dictionary.ContainsKey((int)type))
			{
				return m_Dictionary[((int)type)];
			}
			return new List<int>();
		}

		/// <summary>
		/// The page count equals the TipText length; a null config, null TipText or empty array
		/// gives 0, and TipImage is not consulted.
		/// </summary>
		public int GetMaxPage(ExerciseTeachConfig config)
		{
			if (config != null && config.TipText != null && config.TipText.Length > 0)
			{
				return config.TipText.Length;
			}
			return 0;
		}

		public override Type ConfigType => typeof(ExerciseTeachConfig);
		public override string ConfigFile => "ExerciseTeachConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
