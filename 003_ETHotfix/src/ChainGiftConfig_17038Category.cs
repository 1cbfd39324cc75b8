/*
 * Registers the category for Theme/ChainGiftConfig_17038, naming ChainGiftConfig_17038 as its row
 * type and publishing itself through Instance once EndInit finishes.
 */
namespace ETHotfix
{
	/// <summary>
	/// 连环礼包-17th
	/// </summary>
	[ETModel.ConfigAttribute(-1073741568)]
	public class ChainGiftConfig_17038Category : ChainGiftConfigCategory
	{
		public static ChainGiftConfig_17038Category Instance;
		
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ChainGiftConfig_17038);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Theme/ChainGiftConfig_17038";
			}
		}

		/// <summary>
		/// Instance is set only after base.EndInit returns, and stays null until then.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

	}
}
