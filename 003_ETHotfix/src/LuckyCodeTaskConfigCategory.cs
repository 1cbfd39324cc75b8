/*
 * Declares the loader for LuckyCodeTaskConfig rows from "Theme/LuckyCodeTaskConfig". EndInit
 * finishes the base setup, then publishes this object as the static Instance.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class LuckyCodeTaskConfigCategory : ThemeTaskConfigCategory
    {
		public static LuckyCodeTaskConfigCategory Instance;

		public override Type ConfigType { get { return typeof(LuckyCodeTaskConfig); } }
		public override string ConfigFile { get { return "Theme/LuckyCodeTaskConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
