namespace ETModel
{
	public interface IShopSaleOnce
	{
	}
}
