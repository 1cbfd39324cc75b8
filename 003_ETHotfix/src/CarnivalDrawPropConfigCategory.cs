/*
 * Connects CarnivalDrawPropConfig rows to the Theme/CarnivalDrawPropConfig file and makes the
 * static Instance available once base.EndInit returns.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalDrawPropConfigCategory : ThemeDrawPropConfigCategory
	{
		public static CarnivalDrawPropConfigCategory Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDrawPropConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDrawPropConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
