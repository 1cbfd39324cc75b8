namespace ETModel
{
    /// <summary>
    /// Sends the game server's actor messages to entities at a known address.
    /// </summary>
    public class ActorMessageSenderComponent : SingleComponent<ActorMessageSenderComponent>
    {
    }
}
