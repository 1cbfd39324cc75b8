/*
 * Indexes UIConfig rows by their Key string for lookup by name, and exposes the category through
 * the static Instance after EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class UIConfigCategory : ACategory<UIConfig>
	{
		private Dictionary<string, UIConfig> m_Configs;

		public static UIConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			m_Configs = new Dictionary<string, UIConfig>();
			base.OnInitialized();
			// Dictionary.Add throws on a repeated Key, so every UI row needs a distinct Key.
			dict.Foreach(delegate(int key, UIConfig value) { m_Configs.Add(value.Key, value); });
		}

		public UIConfig GetUIConfig(string key)
		{
			// Returns null before OnInitialized has built the map or when the key is missing.
			if (m_Configs != null && m_Configs.TryGetValue(key, out var value))
			{
				return value;
			}
			return null;
		}

		public override Type ConfigType
		{
			get { return typeof(UIConfig); }
		}

		public override string ConfigFile
		{
			get { return "UIConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
