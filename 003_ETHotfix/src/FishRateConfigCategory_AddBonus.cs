namespace ETHotfix
{
	public partial class FishRateConfigCategory
	{
	}
}
