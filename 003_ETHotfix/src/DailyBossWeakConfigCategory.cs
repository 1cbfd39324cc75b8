using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Loaded on all servers for get access.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class DailyBossWeakConfigCategory : ETModel.ACategory<DailyBossWeakConfig>
	{
		public static DailyBossWeakConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (DailyBossWeakConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "DailyBossWeakConfig";
			}
		}

		/// <summary>
		/// Instance is set only after base.EndInit.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
