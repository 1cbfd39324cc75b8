namespace ETModel
{
    /// <summary>
    /// Handles the actor messages that reach an entity whose mailbox is of one type.
    /// </summary>
    public interface IMailboxHandler
    {
        ETTask Handle(Session session, Entity entity, object actorMessage);
    }
}
