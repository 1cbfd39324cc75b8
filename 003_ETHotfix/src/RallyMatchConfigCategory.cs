/*
 * Pairs RallyMatchConfig rows with the Theme/RallyMatchConfig path under ThemeConfigCategory.
 * Instance is published only after base.EndInit finishes.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyMatchConfigCategory : ThemeConfigCategory
	{
		public static RallyMatchConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyMatchConfig); } }
		public override string ConfigFile { get { return "Theme/RallyMatchConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
