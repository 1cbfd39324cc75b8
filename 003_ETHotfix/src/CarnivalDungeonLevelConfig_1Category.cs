/*
 * Binds the CarnivalDungeonLevelConfig_1 row class to its Theme data path through its overrides.
 * Once base.EndInit returns, it stores itself in the static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalDungeonLevelConfig_1Category : CarnivalDungeonLevelConfigCategory
	{
		public static CarnivalDungeonLevelConfig_1Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalDungeonLevelConfig_1);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonLevelConfig_1";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
