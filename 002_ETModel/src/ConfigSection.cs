namespace ETModel
{
    /// <summary>
    /// [Config] values naming the section a table ships in; each is the AppType roles that load
    /// it. Client-section tables (lodes, maze) are read by the game server too.
    /// </summary>
    public static class ConfigSection
    {
        public const int Client = (int)AppType.GameServer;
        public const int StaticConfig = (int)AppType.GameServer;
    }
}
