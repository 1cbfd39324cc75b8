/*
 * Indexes the guard stat rows by Quality after loading, and publishes the category through
 * Instance in EndInit.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config]
	public class HomeGuardAttrConfigCategory: ACategory<HomeGuardAttrConfig>
	{
		private Dictionary<int, HomeGuardAttrConfig> m_Dictionary;
		public static HomeGuardAttrConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			this.m_Dictionary = new Dictionary<int, HomeGuardAttrConfig>();
			this.dict.Foreach((key, value) =>
			{
				// This is an assignment, not Add, so if two rows share a Quality, the one visited
				// last is kept.
				this.m_Dictionary[value.Quality] = value;
			});
		}

		/// <summary>
		/// Returns null for an unknown quality. m_Dictionary exists only after OnInitialized has
		/// run.
		/// </summary>
		public HomeGuardAttrConfig GetConfig(int quality)
		{
			if (this.m_Dictionary.ContainsKey(quality))
			{
				return this.m_Dictionary[quality];
			}

			return null;
		}
		
		public override Type ConfigType => typeof(HomeGuardAttrConfig);

		public override string ConfigFile => "HomeGuardAttrConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
