using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Takes a raw numeric flag value instead of the Router and Op enums used by the other tables.
	/// </summary>
	[ETModel.ConfigAttribute(1073742080)]
	public class DailyBossRankConfigCategory : RankBonusConfigCategory
	{
		public static DailyBossRankConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (DailyBossRankConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "DailyBossRankConfig";
			}
		}

		/// <summary>
		/// Instance is published after base.EndInit, so it is null until the rank table has loaded.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
