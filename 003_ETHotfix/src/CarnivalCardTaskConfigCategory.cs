/*
 * Binds the CarnivalCardTaskConfig row type to the Theme/CarnivalCardTaskConfig file and sets the
 * static Instance once base.EndInit returns, so Instance stays null before loading.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalCardTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static CarnivalCardTaskConfigCategory Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalCardTaskConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalCardTaskConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
