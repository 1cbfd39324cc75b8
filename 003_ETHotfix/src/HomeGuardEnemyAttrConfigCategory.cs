/*
 * Indexes the enemy stat rows by MonsterType after loading, and publishes the category through
 * Instance in EndInit.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config]
	public class HomeGuardEnemyAttrConfigCategory: ACategory<HomeGuardEnemyAttrConfig>
	{
		private Dictionary<int, HomeGuardEnemyAttrConfig> m_Dictionary;
		public static HomeGuardEnemyAttrConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			this.m_Dictionary = new Dictionary<int, HomeGuardEnemyAttrConfig>();
			this.dict.Foreach((key, value) =>
			{
				// This is an assignment, not Add, so a repeated MonsterType keeps the row visited
				// last.
				this.m_Dictionary[value.MonsterType] = value;
			});
		}

		/// <summary>
		/// Returns null for an unknown monster type. The map exists only after OnInitialized has
		/// run.
		/// </summary>
		public HomeGuardEnemyAttrConfig GetConfig(int monsterType)
		{
			if (this.m_Dictionary.ContainsKey(monsterType))
			{
				return this.m_Dictionary[monsterType];
			}

			return null;
		}
		
		public override Type ConfigType => typeof(HomeGuardEnemyAttrConfig);

		public override string ConfigFile => "HomeGuardEnemyAttrConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
