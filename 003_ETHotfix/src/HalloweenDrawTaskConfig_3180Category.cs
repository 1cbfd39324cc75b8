/*
 * Maps the HalloweenDrawTaskConfig_3180 row type to its own Theme table file and, once
 * base.EndInit returns, exposes this category through the static Instance.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-0x3FFFFF00)]
	public class HalloweenDrawTaskConfig_3180Category : ThemeTaskConfigCategory
	{
		public static HalloweenDrawTaskConfig_3180Category Instance;
		public override Type ConfigType
		{
			get { return typeof (HalloweenDrawTaskConfig_3180); }
		}

		public override string ConfigFile { get { return "Theme/HalloweenDrawTaskConfig_3180"; } }
		
		public override void EndInit(){
			base.EndInit();
			Instance = this;
		}
		
	}
}
