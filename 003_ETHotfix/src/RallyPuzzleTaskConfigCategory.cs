/*
 * Pairs RallyPuzzleTaskConfig rows with the Theme/RallyPuzzleTaskConfig path under
 * ThemeTaskConfigCategory. Instance is published after base.EndInit completes.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyPuzzleTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static RallyPuzzleTaskConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyPuzzleTaskConfig); } }
		public override string ConfigFile { get { return "Theme/RallyPuzzleTaskConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
