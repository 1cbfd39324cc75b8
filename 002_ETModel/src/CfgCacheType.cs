namespace ETModel
{
    /// <summary>
    /// [Config] values by where a table is cached; each is the AppType roles that load it.
    /// </summary>
    public static class CfgCacheType
    {
        public const int Server = (int)AppType.GameServer;
        public const int ClientAndServer = (int)AppType.GameServer;
    }
}
