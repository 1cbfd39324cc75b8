/*
 * Registers the category that loads HeroSpiritConfig rows for the client and game server, and sets
 * the static Instance once EndInit completes.
 */
using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH | AppType.GameServer))]
	public partial class HeroSpiritConfigCategory: ACategory<HeroSpiritConfig>
	{
        public override System.Type ConfigType { get { return typeof(HeroSpiritConfig); } }
        public override string ConfigFile { get { return "HeroSpiritConfig"; } }
        public static HeroSpiritConfigCategory Instance ;
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
