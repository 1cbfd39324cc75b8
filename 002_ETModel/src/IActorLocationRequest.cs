namespace ETModel
{
    /// <summary>
    /// A client request for its player's actor, wherever the actor lives; the gate forwards it
    /// through the player's ActorLocationSender and replies with the actor's response.
    /// </summary>
    public interface IActorLocationRequest: IActorRequest
    {
    }
}
