using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.Client))]
	public partial class HeroPoetryLevelConfigCategory: ACategory<HeroPoetryLevelConfig>
	{

    }
}
