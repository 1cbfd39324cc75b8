/*
 * Registers the category for the fifth numbered present draw table, naming
 * ThemePresentDrawConfig_05 as its row type and Theme/ThemePresentDrawConfig_05 as its file, and
 * storing itself in Instance after base.EndInit returns.
 */
using System;
using System.Collections.Concurrent;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using Object = System.Object;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class ThemePresentDrawConfig_05Category : ThemeConfigCategory
	{
		public static ThemePresentDrawConfig_05Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemePresentDrawConfig_05);
			}
		}

		public override String ConfigFile
		{
			get
			{
				return "Theme/ThemePresentDrawConfig_05";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
