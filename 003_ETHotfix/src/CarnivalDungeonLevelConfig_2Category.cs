/*
 * Binds the CarnivalDungeonLevelConfig_2 row class to its Theme data path through its overrides.
 * After base.EndInit returns, it stores itself in the static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalDungeonLevelConfig_2Category : CarnivalDungeonLevelConfigCategory
	{
		public static CarnivalDungeonLevelConfig_2Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalDungeonLevelConfig_2);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonLevelConfig_2";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
