/*
 * Declares only the category for the ice and snow draw prop table. It loads
 * Theme/IceSnowDrawPropConfig into IceSnowDrawPropConfig rows and publishes itself as Instance
 * after the base ThemeDrawPropConfigCategory EndInit.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class IceSnowDrawPropConfigCategory : ThemeDrawPropConfigCategory
	{
		public static IceSnowDrawPropConfigCategory Instance;
		public override Type ConfigType { get { return typeof(IceSnowDrawPropConfig); } }
		public override string ConfigFile { get { return "Theme/IceSnowDrawPropConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}
}
