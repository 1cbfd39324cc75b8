/*
 * Indexes jump map level rows by their Group so that GetConfigs can return one group's rows. It
 * loads from the Theme/JumpMapGameLevelConfig file and publishes itself through Instance in
 * EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(Constant.ConfigRange.Theme | Constant.ConfigRange.ClientCustom)]
	public class JumpMapGameLevelConfigCategory : ACategory<JumpMapGameLevelConfig>
	{
		private Dictionary<int, List<JumpMapGameLevelConfig>> m_Dictionary;
		
		public static JumpMapGameLevelConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Rebuilt from dict on every OnInitialized call, with an empty list created the first
			// time each Group value is seen.
			m_Dictionary = new Dictionary<int, List<JumpMapGameLevelConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.Group))
				{
					m_Dictionary.Add(value.Group, new List<JumpMapGameLevelConfig>());
				}

				m_Dictionary.Add(value.Group, value);
			});
		}	

		/// <summary>
		/// The level argument is matched against Group, and an unknown group returns null rather
		/// than an empty list.
		/// </summary>
		public List<JumpMapGameLevelConfig> GetConfigs(int level)
		{
			if (m_Dictionary.ContainsKey(level))
				return m_Dictionary[level];

			return null;
		}	
	
		#region OVERRIDE

		public override Type ConfigType => typeof(JumpMapGameLevelConfig);

		public override string ConfigFile => "Theme/JumpMapGameLevelConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
		#endregion
	}
}
