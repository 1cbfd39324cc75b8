/*
 * Pairs RallyPuzzleConfig rows with the Theme/RallyPuzzleConfig path under ThemeConfigCategory.
 * Instance stays null until base.EndInit has returned.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyPuzzleConfigCategory : ThemeConfigCategory
	{
		public static RallyPuzzleConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyPuzzleConfig); } }
		public override string ConfigFile { get { return "Theme/RallyPuzzleConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
