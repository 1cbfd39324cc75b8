namespace ETModel
{
    /// <summary>
    /// [Config] values by when a table loads; each is the AppType roles that load it. Preloaded
    /// castle tables are read by the cross server too (god regions); Server adds every role,
    /// which the region's castle training reads need.
    /// </summary>
    public static class PreLoadType
    {
        public const int Preload = (int)(AppType.GameServer | AppType.CrossServer);
        public const int Server = (int)AppType.AllServer;
        public const int LoadAll = (int)AppType.AllServer;
    }
}
