using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Sends the game server's actor messages to entities found through the location server.
    /// </summary>
    public class ActorLocationSenderComponent : SingleComponent<ActorLocationSenderComponent>
    {
        public Dictionary<long, ActorLocationSender> Senders = new Dictionary<long, ActorLocationSender>();
    }
}
