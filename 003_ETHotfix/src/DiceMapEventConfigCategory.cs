using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Loaded on all servers, while the matching editor layout table is UniqueServer only.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class DiceMapEventConfigCategory : ETModel.ACategory<DiceMapEventConfig>
	{
		public static DiceMapEventConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (DiceMapEventConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "DiceMap/DiceMapEventConfig";
			}
		}

		/// <summary>
		/// Instance is null until base.EndInit has completed.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
