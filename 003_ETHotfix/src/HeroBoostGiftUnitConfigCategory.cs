/*
 * Registers the category that loads HeroBoostGiftUnitConfig rows from
 * Theme/HeroBoostGiftUnitConfig for the client and game server, and publishes it as Instance when
 * EndInit runs.
 */
using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH | AppType.GameServer))]
	public partial class HeroBoostGiftUnitConfigCategory: ACategory<HeroBoostGiftUnitConfig>
	{
        public override System.Type ConfigType { get { return typeof(HeroBoostGiftUnitConfig); } }
        public override string ConfigFile { get { return "Theme/HeroBoostGiftUnitConfig"; } }
        public static HeroBoostGiftUnitConfigCategory Instance ;
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
