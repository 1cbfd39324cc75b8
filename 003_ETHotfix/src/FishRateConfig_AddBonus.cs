namespace ETHotfix
{
	public partial class FishRateConfig
	{
	}
}
