/*
 * Binds the HalloweenDrawTaskConfig row type to its Theme table file, and sets the static Instance
 * to this category after base.EndInit has run.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-0x3FFFFF00)]
	public class HalloweenDrawTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static HalloweenDrawTaskConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof (HalloweenDrawTaskConfig); }
		}

		public override string ConfigFile { get { return "Theme/HalloweenDrawTaskConfig"; } }
		
		public override void EndInit(){
			base.EndInit();
			Instance = this;
		}
		
	}
}
