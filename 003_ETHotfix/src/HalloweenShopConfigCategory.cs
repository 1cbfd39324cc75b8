/*
 * Binds the HalloweenShopConfig row type to the Theme/HalloweenShopConfig file, and exposes this
 * category through the static Instance once base.EndInit finishes.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-0x3FFFFF00)]
	public class HalloweenShopConfigCategory : ThemeConfigCategory
	{
		public static HalloweenShopConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof (HalloweenShopConfig); }
		}

		public override string ConfigFile { get { return "Theme/HalloweenShopConfig"; } }
		
		public override void EndInit(){
			base.EndInit();
			Instance = this;
		}
		
	}
}
