/*
 * Pairs RallyMatchTaskConfig rows with the Theme/RallyMatchTaskConfig path under
 * ThemeTaskConfigCategory. Instance is assigned once base.EndInit has completed.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyMatchTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static RallyMatchTaskConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyMatchTaskConfig); } }
		public override string ConfigFile { get { return "Theme/RallyMatchTaskConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
