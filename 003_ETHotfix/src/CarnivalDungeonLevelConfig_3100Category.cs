/*
 * Binds the CarnivalDungeonLevelConfig_3100 row class to its Theme data path through its
 * overrides. Once base.EndInit has returned, it publishes itself in the static Instance for other
 * code.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalDungeonLevelConfig_3100Category : CarnivalDungeonLevelConfigCategory
	{
		public static CarnivalDungeonLevelConfig_3100Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalDungeonLevelConfig_3100);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonLevelConfig_3100";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
