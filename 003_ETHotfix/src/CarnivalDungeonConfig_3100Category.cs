/*
 * Binds the CarnivalDungeonConfig_3100 row class to its Theme data path through its overrides.
 * Once base.EndInit returns, it publishes itself in the static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalDungeonConfig_3100Category : CarnivalDungeonConfigCategory
	{
		public static CarnivalDungeonConfig_3100Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalDungeonConfig_3100);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonConfig_3100";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
