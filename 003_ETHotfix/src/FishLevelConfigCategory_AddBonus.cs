namespace ETHotfix
{
	public partial class FishLevelConfigCategory
	{
	}
}
