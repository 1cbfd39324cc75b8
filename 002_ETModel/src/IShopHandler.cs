/*
 * Base class for shop handlers. Its identifiers are set only by subclasses, Init and Dispose are
 * empty hooks, and Export returns null unless overridden. ShopComponent.Unload calls Dispose on
 * each registered handler.
 */
namespace ETModel
{
    public abstract class IShopHandler
    {
        public int ID { get; protected set; }
        public string Index { get; protected set; }
        public string Name { get; protected set; }

        public virtual void Init()
        {

        }

        public virtual void Dispose()
        {

        }

        public virtual DData Export()
        {
            return null;
        }
    }
}
