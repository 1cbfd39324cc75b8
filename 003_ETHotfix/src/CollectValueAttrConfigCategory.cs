using NLog;
using System;

namespace ETHotfix
{
	/// <summary>
	/// It derives from BaseAttrConfigCategory like CollectionAttrConfigCategory, with its file
	/// under Attr.
	/// </summary>
	[ETModel.ConfigAttribute((int)ConfigHelper.Router.AllServer|(int)ConfigHelper.Op.Get)]
	public class CollectValueAttrConfigCategory : BaseAttrConfigCategory
	{
		public static CollectValueAttrConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof (CollectValueAttrConfig); }
		}

		public override string ConfigFile
		{
			get
			{
				return "Attr/CollectValueAttrConfig";
			}
		}

		/// <summary>
		/// Instance is set after base.EndInit, so it is null until loading completes.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
