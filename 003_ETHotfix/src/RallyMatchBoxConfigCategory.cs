/*
 * Pairs RallyMatchBoxConfig rows with the Theme/RallyMatchBoxConfig path under
 * ThemeConfigCategory. Instance is assigned after base.EndInit, so it stays null until that call
 * completes.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyMatchBoxConfigCategory : ThemeConfigCategory
	{
		public static RallyMatchBoxConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyMatchBoxConfig); } }
		public override string ConfigFile { get { return "Theme/RallyMatchBoxConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
