/*
 * Binds the CarnivalDrawTaskConfig_3100 rows to their Theme data file and sets the static Instance
 * only after base.EndInit has completed.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalDrawTaskConfig_3100Category : ThemeTaskConfigCategory
	{
		public static CarnivalDrawTaskConfig_3100Category Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDrawTaskConfig_3100);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDrawTaskConfig_3100";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
