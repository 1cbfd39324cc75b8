namespace ETModel
{
    /// <summary>
    /// Server commands to game servers about push notifications.
    /// </summary>
    public enum PushCommand : ushort
    {
        PushNotification = 7043,
    }
}
