namespace ETModel
{
    /// <summary>
    /// A client message for its player's actor, wherever the actor lives; no reply.
    /// </summary>
    public interface IActorLocationMessage: IActorMessage
    {
    }
}
