using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH | AppType.GameServer))]
	public partial class HeroPoetryLevelConfigCategory: ACategory<HeroPoetryLevelConfig>
	{

    }
}
