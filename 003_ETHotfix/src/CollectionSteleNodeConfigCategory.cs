using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// This node table is separate from the tablet table, with its own file under Collection.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class CollectionSteleNodeConfigCategory : ETModel.ACategory<CollectionSteleNodeConfig>
	{
		public static CollectionSteleNodeConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (CollectionSteleNodeConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "Collection/CollectionSteleNodeConfig";
			}
		}

		/// <summary>
		/// Instance is assigned after base.EndInit, so it is null until loading ends.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
