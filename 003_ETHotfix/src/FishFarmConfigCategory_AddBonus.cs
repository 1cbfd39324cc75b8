namespace ETHotfix
{
	public partial class FishFarmConfigCategory
	{
	}
}
