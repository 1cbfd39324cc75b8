/*
 * Maps each hero Unit to its MainSkill and answers skill lookups through Instance.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config]
	public class HomeGuardHeroConfigCategory: ACategory<HomeGuardHeroConfig>
	{
		private Dictionary<int, int> m_Skill = new Dictionary<int, int>();

		public static HomeGuardHeroConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			this.m_Skill = new Dictionary<int, int>();
			this.dict.Foreach((key, value) =>
			{
				// Rows with a MainSkill of 0 or below are left out, and a repeated Unit keeps the
				// row visited last.
				if (value.MainSkill > 0)
				{
					this.m_Skill[value.Unit] = value.MainSkill;
				}
			});
		}

		/// <summary>
		/// Returns 0 for a Unit that is missing or was filtered out, so callers cannot tell the two
		/// cases apart.
		/// </summary>
		public int GetMainSKill(int id)
		{
			if (this.m_Skill.TryGetValue(id, out int result))
			{
				return result;
			}

			return 0;
		}
		
		public override Type ConfigType => typeof(HomeGuardHeroConfig);

		public override string ConfigFile => "HomeGuardHeroConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
