using MongoDB.Bson;
using System.Linq;

namespace ETModel
{
    public class GameWorld : World
    {
        /// <summary>
        /// Static handle to the most recently imported world. It stays null until Import has run.
        /// </summary>
        public static GameWorld I;

        public GameMiscProfile Misc;

        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Common");
        public override int ActorId => 10001;

        protected override string[] DataKeys => WorldSaveKeys.GameKeys;

        public GameWorld() : base("GameWorld")
        {
            // The dirty-object list starts with room for four objects, one for each profile
            // registered in Import.
            m_DirtyObjects = ArrayX<ISyncableObject>.Create(4, false);
        }

        protected override void Import(DData data)
        {
            // Assigned before any profile is built, so code reached during profile construction
            // can already find the world through I.
            I = this;

            Game = AddDObject(new GameWorldProfile(this, data));
            Misc = AddDObject(new GameMiscProfile(this, data));
            Charge = AddDObject(new GameChargeProfile(this, data));
            Zone = AddDObject(new ZoneWorldProfile(this, data, true));
        }
        
        public override DData ExportToDbase()
        {
            // Sized to the client key count. Keys missing from m_AllSyncableDatas are skipped, so
            // the result can hold fewer entries.
            var data = new DData(WorldSaveKeys.ClientKeys.Count);
            foreach (var item in WorldSaveKeys.ClientKeys)
            {
                if (m_AllSyncableDatas.TryGetValue(item, out var entry))
                {
                    data.Set(item, entry.GetReadOnlyData());
                }
            }
            return data;
        }

        public override DData ExportToUpdate()
        {
            // Returns null when nothing is dirty, rather than an empty DData.
            if (m_DirtyObjects.Count == 0) return null;

            DData result = null;
            // Only dirty objects whose DataKey is in ClientKeys are exported. The misc profile
            // ("p6") is not in that set, so its changes never show up here.
            var blacks = WorldSaveKeys.ClientKeys;
            var len = blacks.Count;
            foreach (var item in m_DirtyObjects)
            {
                if (!blacks.Contains(item.DataKey)) continue;

                // Created lazily, so the method still returns null when no dirty object carries a
                // client key.
                result ??= new DData(len);
                result.Set(item.DataKey, item.ExportToUpdate());

                // Exits early once every client key has been filled. With three client keys, the
                // loop stops right after the third distinct key is set.
                if (result.Count < len) continue;

                break;
            }
            return result;
        }
    }
}
