/*
 * Category for VoidClashShopConfig rows from Theme/VoidClashShopConfig. EndInit runs base.EndInit,
 * then sets Instance, which is null until then.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class VoidClashShopConfigCategory : ThemeConfigCategory
	{
		public static VoidClashShopConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(VoidClashShopConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/VoidClashShopConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
