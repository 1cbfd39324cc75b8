using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Bullet chat of one game server: the room handlers, the boxes by room and screen, the boxes
    /// touched since the last broadcast, the actors in each room, and a scratch list the systems
    /// fill and read.
    /// </summary>
    [HideInHierarchy]
    public class BulletChatComponent : SingleComponent<BulletChatComponent>
    {
        /// <summary>
        /// Hash of the shared cache that holds every box's history, one field per box Key.
        /// </summary>
        public const string HASH_KEY = "BulletChat";

        public Dictionary<int, IBulletChatHandler> Handlers = new Dictionary<int, IBulletChatHandler>();
        public Dictionary<int, Dictionary<int, BulletChatBox>> Box = new Dictionary<int, Dictionary<int, BulletChatBox>>();
        public HashSet<BulletChatBox> Dirties = new HashSet<BulletChatBox>();
        public Dictionary<int, HashSet<long>> Rooms = new Dictionary<int, HashSet<long>>();
        public List<BulletChat> Buffer = new List<BulletChat>();

        /// <summary>
        /// Creates one handler of every concrete IBulletChatHandler type of the hotfix, keyed by
        /// its room; a reload replaces them all.
        /// </summary>
        public void Load()
        {
            Handlers.Clear();
            foreach (Type type in Game.EventSystem.Get("ETHotfix").GetTypes())
            {
                if (type.IsAbstract || !typeof(IBulletChatHandler).IsAssignableFrom(type))
                {
                    continue;
                }
                IBulletChatHandler handler = (IBulletChatHandler)Activator.CreateInstance(type);
                Handlers[handler.Room] = handler;
            }
        }

        /// <summary>
        /// Rebuilds the boxes from the shared cache. A field whose key is not "room:screen" or
        /// whose text does not parse is skipped.
        /// </summary>
        public async ETTask Restore()
        {
            Dictionary<string, string> data = await Redis.COMMON.GetHashAllAsync(HASH_KEY);
            if (data == null)
            {
                return;
            }
            foreach (var kv in data)
            {
                string[] parts = kv.Key.Split(':');
                if (parts.Length != 2 || !int.TryParse(parts[0], out int room) || !int.TryParse(parts[1], out int screen))
                {
                    continue;
                }
                List<BulletChat> history;
                try
                {
                    history = BulletChat.ToList(kv.Value);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    continue;
                }
                if (!Box.TryGetValue(room, out Dictionary<int, BulletChatBox> map))
                {
                    map = new Dictionary<int, BulletChatBox>();
                    Box.Add(room, map);
                }
                BulletChatBox box = new BulletChatBox(room, screen, 100);
                foreach (BulletChat chat in history)
                {
                    box.History.Add(chat);
                }
                map[screen] = box;
            }
        }
    }
}
