using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// The file path is relative to the config root, and its folder prefix is part of the name.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class CollectionGrowConfigCategory : ETModel.ACategory<CollectionGrowConfig>
	{
		public static CollectionGrowConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (CollectionGrowConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "Collection/CollectionGrowConfig";
			}
		}

		/// <summary>
		/// Instance is set only after base.EndInit, so code that reads it during loading sees null.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
