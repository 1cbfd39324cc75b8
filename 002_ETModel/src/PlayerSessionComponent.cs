/*
 * Singleton registry of player sessions keyed by the player's ActorId, with lookup, removal and
 * array snapshots of the sessions and their ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    public class PlayerSessionComponent : SingleComponent<PlayerSessionComponent>
    {
        public Dictionary<long, PlayerSession> Sessions = new Dictionary<long, PlayerSession>();

        public int Count
        {
            get { return Sessions.Count; }
        }

        public void Add(PlayerSession session)
        {
            // Indexer assignment, so a second session for the same ActorId replaces the first
            // instead of throwing.
            Sessions[session.Player.ActorId] = session;
        }

        public PlayerSession Get(long actorId)
        {
            return Sessions.TryGetValue(actorId, out PlayerSession session) ? session : null;
        }

        public void Remove(PlayerSession session)
        {
            if(Sessions.TryGetValue(session.Player.ActorId, out PlayerSession old))
            {
                // Reference check, so removing a stale session cannot evict a newer one already
                // registered under the same ActorId.
                if (session == old)
                {
                    Sessions.Remove(session.Player.ActorId);
                }
            }
        }

        public PlayerSession[] GetAll()
        {
            return Sessions.Values.ToArray();
        }

        public long[] GetIds()
        {
            return Sessions.Keys.ToArray();
        }
    }
}
