/*
 * Registers CarnivalDisplayConfig as the row type read from Theme/CarnivalDisplayConfig and
 * publishes the static Instance only after base.EndInit finishes.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalDisplayConfigCategory : ThemeAssignConfigCategory
	{
		public static CarnivalDisplayConfigCategory Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDisplayConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDisplayConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
