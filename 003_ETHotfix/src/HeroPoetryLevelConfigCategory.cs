using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH))]
	public partial class HeroPoetryLevelConfigCategory: ACategory<HeroPoetryLevelConfig>
	{

    }
}
