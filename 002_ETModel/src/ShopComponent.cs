/*
 * Registry for the shop system. It holds handler constructors by name, live handlers by id, shop
 * constructors, and a factory delegate that builds PlayShop instances.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    [HideInHierarchy]
    public class ShopComponent : SingleComponent<ShopComponent>
    {
        public Dictionary<string, ConstructorInfo> HandlerConstructors = new Dictionary<string, ConstructorInfo>();
        public Dictionary<int, IShopHandler> Handlers = new Dictionary<int, IShopHandler>();
        public Dictionary<string, ConstructorInfo> Constructors = new Dictionary<string, ConstructorInfo>();
        public Func<ShopContainer, string, DData, PlayShop> Creator;

        /// <summary>
        /// Disposes every handler, then empties the handler tables. Constructors and Creator are
        /// kept, so shops can still be created after an unload.
        /// </summary>
        public void Unload()
        {
            foreach (var item in Handlers)
            {
                item.Value.Dispose();
            }
            HandlerConstructors.Clear();
            Handlers.Clear();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Constructors is emptied only on disposal, never by Unload.
            Constructors.Clear();
        }

        public PlayShop Create(ShopContainer container, string index, DData entityDB)
        {
            // Returns null when no Creator has been assigned.
            return Creator?.Invoke(container, index, entityDB);
        }
    }
}
