/*
 * Binds the CarnivalDungeonConfig_2 row class to its Theme data path through its overrides. After
 * base.EndInit returns, it publishes itself in the static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalDungeonConfig_2Category : CarnivalDungeonConfigCategory
	{
		public static CarnivalDungeonConfig_2Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalDungeonConfig_2);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonConfig_2";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
