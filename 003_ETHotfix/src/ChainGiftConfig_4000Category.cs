/*
 * Registers the category for ChainGiftConfig_4000 rows read from Theme/ChainGiftConfig_4000, and
 * publishes itself in the static Instance once base.EndInit has returned.
 */
using ETModel;

namespace ETHotfix
{
	[Config(AppType.ClientH | AppType.GameServer | AppType.ClientH | AppType.Robot)]
	public class ChainGiftConfig_4000Category : ChainGiftConfigCategory
	{
		public static ChainGiftConfig_4000Category Instance;

		public override System.Type ConfigType { get { return typeof(ChainGiftConfig_4000); } }
		public override string ConfigFile { get { return "Theme/ChainGiftConfig_4000"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
