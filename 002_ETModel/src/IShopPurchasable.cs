namespace ETModel
{
	public interface IShopPurchasable
	{
	}
}
