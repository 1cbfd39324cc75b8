/*
 * Names CarnivalDrawTaskConfig as the row type for Theme/CarnivalDrawTaskConfig and publishes the
 * static Instance once base.EndInit has run.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalDrawTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static CarnivalDrawTaskConfigCategory Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDrawTaskConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDrawTaskConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
