/*
 * Binds WishDrawPropConfig_150 rows to Theme/WishDrawPropConfig_150 through ACategory. EndInit
 * publishes the category as Instance after the base step runs.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class WishDrawPropConfig_150Category : ETModel.ACategory<WishDrawPropConfig_150>
	{
		public static WishDrawPropConfig_150Category Instance;

		public override System.Type ConfigType { get { return typeof(WishDrawPropConfig_150); } }

		public override string ConfigFile { get { return "Theme/WishDrawPropConfig_150"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
