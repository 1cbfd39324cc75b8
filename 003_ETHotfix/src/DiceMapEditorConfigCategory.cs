using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Unlike the other tables here, this one routes to UniqueServer, not AllServer.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.UniqueServer|(int)ConfigHelper.Op.Get)]
	public class DiceMapEditorConfigCategory : ETModel.ACategory<DiceMapEditorConfig>
	{
		public static DiceMapEditorConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (DiceMapEditorConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "DiceMap/DiceMapEditorConfig";
			}
		}

		/// <summary>
		/// Instance is set after base.EndInit, so on servers that do not load this table it is
		/// never assigned.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
