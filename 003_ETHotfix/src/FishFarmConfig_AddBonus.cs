namespace ETHotfix
{
	public partial class FishFarmConfig
	{
	}
}
