namespace ETModel
{
	public interface IShopExchangeable
	{
	}
}
