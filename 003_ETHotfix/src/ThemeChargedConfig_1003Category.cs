/*
 * Declares a charge category whose ConfigType is ThemeChargedConfig_1003 and whose ConfigFile
 * returns its table path, and publishes it as the static Instance after the base EndInit.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeChargedConfig_1003Category : ThemeConfigCategory
	{
		public static ThemeChargedConfig_1003Category Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeChargedConfig_1003); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeChargedConfig_1003"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
