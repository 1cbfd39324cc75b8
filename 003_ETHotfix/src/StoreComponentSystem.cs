/*
 * Fills the store component with one instance of every AStore subclass the event system finds,
 * keyed by store Name. Awake and Load both rebuild this table. MakeChecksum wraps
 * Security.MakeChecksum over a bill's fields.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class StoreComponentAwakeSystem : ETModel.AwakeSystem<StoreComponent>
    {
        public override void Awake(ETModel.StoreComponent self) =>StoreComponentSystem.Awake(self);
    }

    [ObjectSystem]
    public class StoreComponentLoadSystem : ETModel.LoadSystem<StoreComponent>
    {
        public override void Load(ETModel.StoreComponent self) => StoreComponentSystem.Load(self);
    }
    
    public static class StoreComponentSystem
    {
        public static void Awake(this StoreComponent self) => self.Load();

        public static void Load(this StoreComponent self)
        {
            // Clearing first lets Load run again without keeping stores from an earlier run.
            self.Stores.Clear();
            foreach (System.Type c in Game.EventSystem.GetSubclass(typeof (AStore)))
            {
                // Each store is built through its parameterless constructor, which also sets its
                // NotifyUrl from its Name.
                AStore store = System.Activator.CreateInstance(c) as AStore;
                self.Stores.Add(store.Name, (IStore) store);
            }
        }

        public static string MakeChecksum(this StoreComponent self, string guid, string billNo, string orderId, string payMode, string currency, int pay) => Security.MakeChecksum(guid, billNo, orderId, payMode, currency, pay, "security");
    }
}
