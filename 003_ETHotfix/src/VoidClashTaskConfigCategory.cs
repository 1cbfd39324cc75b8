/*
 * Category for VoidClashTaskConfig rows from Theme/VoidClashTaskConfig, built on
 * ThemeTaskConfigCategory. EndInit publishes Instance after the base step completes.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class VoidClashTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static VoidClashTaskConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(VoidClashTaskConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/VoidClashTaskConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
