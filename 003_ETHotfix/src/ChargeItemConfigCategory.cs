using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Loaded on every server and exposed for get access only.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class ChargeItemConfigCategory : ETModel.ACategory<ChargeItemConfig>
	{
		public static ChargeItemConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (ChargeItemConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "ChargeItemConfig";
			}
		}

		/// <summary>
		/// Instance is published only after base.EndInit finishes, so it stays null until the table
		/// has fully loaded.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
