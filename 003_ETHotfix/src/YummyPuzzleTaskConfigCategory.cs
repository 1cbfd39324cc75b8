/*
 * Registers the Theme/YummyPuzzleTaskConfig table with YummyPuzzleTaskConfig as its row type, and
 * stores the category in the static Instance once its base EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyPuzzleTaskConfigCategory : ThemeTaskConfigCategory
    {
		public static YummyPuzzleTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyPuzzleTaskConfig);
		public override string ConfigFile => "Theme/YummyPuzzleTaskConfig";
			
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }
}
