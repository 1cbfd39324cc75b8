namespace ETModel
{
    /// <summary>
    /// [Config] values by the archive a table is packed in; each is the AppType roles that load
    /// it.
    /// </summary>
    public static class ConfigArchive
    {
        public const int Activity = (int)AppType.GameServer;
        public const int Config = (int)AppType.GameServer;
    }
}
