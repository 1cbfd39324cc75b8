/*
 * Pairs RallyMatchChapterConfig rows with the Theme/RallyMatchChapterConfig path under
 * ThemeConfigCategory. Instance is set only once base.EndInit has returned without throwing.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyMatchChapterConfigCategory : ThemeConfigCategory
	{
		public static RallyMatchChapterConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyMatchChapterConfig); } }
		public override string ConfigFile { get { return "Theme/RallyMatchChapterConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
