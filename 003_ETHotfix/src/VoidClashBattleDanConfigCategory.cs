/*
 * Registers VoidClashBattleDanConfig rows loaded from Theme/VoidClashBattleDanConfig. EndInit runs
 * the base step before publishing this category as Instance, which stays null until then.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741056)]
	public class VoidClashBattleDanConfigCategory : ACategory<VoidClashBattleDanConfig>
	{
		public static VoidClashBattleDanConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(VoidClashBattleDanConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/VoidClashBattleDanConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
