namespace ETHotfix
{
	public partial class FishLevelConfig
	{
	}
}
