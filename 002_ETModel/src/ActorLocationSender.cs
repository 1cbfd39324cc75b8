namespace ETModel
{
    /// <summary>
    /// Sends to one actor by its id; ActorLocationSenderComponent keeps one per actor.
    /// </summary>
    public class ActorLocationSender
    {
        public long ActorId;
    }
}
