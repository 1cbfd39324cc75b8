using System;

namespace ETModel
{
    /// <summary>
    /// Handles one type of actor message for the entity it was sent to.
    /// </summary>
    public interface IMActorHandler
    {
        ETTask Handle(Session session, Entity entity, object actorMessage);

        Type GetMessageType();
    }
}
