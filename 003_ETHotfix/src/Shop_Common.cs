/*
 * Shop handler that keeps the base buy, bonus and refresh behaviour unchanged.
 */
namespace ETHotfix
{
    public class Shop_Common : AShopHandler
    {
        public Shop_Common(ShopsConfig config) : base(config)
        {
        }
    }
}
