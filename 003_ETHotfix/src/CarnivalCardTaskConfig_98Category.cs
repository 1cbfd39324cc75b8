/*
 * Ties the CarnivalCardTaskConfig_98 rows to their Theme file and assigns the static Instance only
 * after base.EndInit completes, leaving it null until then.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalCardTaskConfig_98Category : ThemeTaskConfigCategory
	{
		public static CarnivalCardTaskConfig_98Category Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalCardTaskConfig_98);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalCardTaskConfig_98";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
