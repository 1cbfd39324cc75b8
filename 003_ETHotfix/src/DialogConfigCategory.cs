using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Loaded on all servers for get access.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class DialogConfigCategory : ETModel.ACategory<DialogConfig>
	{
		public static DialogConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (DialogConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "DialogConfig";
			}
		}

		/// <summary>
		/// Instance is null until base.EndInit has run.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
