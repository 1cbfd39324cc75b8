using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Loaded on all servers for get access, from the Collection folder.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class CollectionSteleConfigCategory : ETModel.ACategory<CollectionSteleConfig>
	{
		public static CollectionSteleConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (CollectionSteleConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "Collection/CollectionSteleConfig";
			}
		}

		/// <summary>
		/// Instance is published after base.EndInit, so it is null before the load completes.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
