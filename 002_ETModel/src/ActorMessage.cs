/*
 * Marks messages and requests sent to an actor, each carrying the target actor's id as a long.
 */
using ETModel.Entities;

namespace ETModel
{
    public interface IActorMessage: IMessage
    {
        long ActorId { get; set; }
    }

    public interface IActorRequest: IRequest, IMessage
    {
        long ActorId { get; set; }
    }
}
