/*
 * Pairs RallyPassConfig rows with the Theme/RallyPassConfig path under ThemeConfigCategory.
 * Instance is set only after base.EndInit returns.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyPassConfigCategory : ThemeConfigCategory
	{
		public static RallyPassConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyPassConfig); } }
		public override string ConfigFile { get { return "Theme/RallyPassConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
