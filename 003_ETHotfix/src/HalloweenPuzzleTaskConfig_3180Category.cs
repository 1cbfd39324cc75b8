/*
 * Ties the HalloweenPuzzleTaskConfig_3180 row type to its own Theme table file, and sets the
 * static Instance to this category after base.EndInit has completed.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-0x3FFFFF00)]
	public class HalloweenPuzzleTaskConfig_3180Category : ThemeTaskConfigCategory
	{
		public static HalloweenPuzzleTaskConfig_3180Category Instance;
		public override Type ConfigType
		{
			get { return typeof (HalloweenPuzzleTaskConfig_3180); }
		}

		public override string ConfigFile { get { return "Theme/HalloweenPuzzleTaskConfig_3180"; } }
		
		public override void EndInit(){
			base.EndInit();
			Instance = this;
		}
		
	}
}
