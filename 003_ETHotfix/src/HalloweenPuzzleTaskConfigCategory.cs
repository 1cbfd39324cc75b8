/*
 * Maps the HalloweenPuzzleTaskConfig row type to its Theme table file, and publishes this category
 * in the static Instance after base.EndInit returns.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-0x3FFFFF00)]
	public class HalloweenPuzzleTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static HalloweenPuzzleTaskConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof (HalloweenPuzzleTaskConfig); }
		}

		public override string ConfigFile { get { return "Theme/HalloweenPuzzleTaskConfig"; } }
		
		public override void EndInit(){
			base.EndInit();
			Instance = this;
		}
		
	}
}
