/*
 * Binds the CarnivalGiftConfig row class to its Theme data path through its overrides. Once
 * base.EndInit returns, it stores itself in the static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalGiftConfigCategory : ThemeConfigCategory
	{
		public static CarnivalGiftConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalGiftConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalGiftConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
