namespace ETModel
{
    /// <summary>
    /// [Config] value for tables kept on the server; the AppType roles that load it.
    /// </summary>
    public static class ConfigLocation
    {
        public const int Server = (int)AppType.GameServer;
    }
}
