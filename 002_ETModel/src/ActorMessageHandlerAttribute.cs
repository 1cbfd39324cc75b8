namespace ETModel
{
    /// <summary>
    /// Marks an IMActorHandler, on the app types given.
    /// </summary>
    public class ActorMessageHandlerAttribute : BaseAttribute
    {
        public AppType Type { get; }

        public ActorMessageHandlerAttribute(AppType appType)
        {
            this.Type = appType;
        }
    }
}
