/*
 * Name-keyed registry of stores. Get returns null for an unknown name instead of throwing.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class StoreComponent: SingleComponent<StoreComponent>
    {
        public Dictionary<string, IStore> Stores = new Dictionary<string, IStore>();

        public IStore Get(string name)
        {
            return Stores.TryGetValue(name, out var store) ? store : null;
        }
    }
}
