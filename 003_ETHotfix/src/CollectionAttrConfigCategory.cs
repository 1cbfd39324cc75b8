using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// The base class is BaseAttrConfigCategory, so rows are handled as attribute configs. The file
	/// lives under the Attr folder.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class CollectionAttrConfigCategory : BaseAttrConfigCategory
	{
		public static CollectionAttrConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (CollectionAttrConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "Attr/CollectionAttrConfig";
			}
		}

		/// <summary>
		/// Instance is assigned after base.EndInit, so it is null until loading completes.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
