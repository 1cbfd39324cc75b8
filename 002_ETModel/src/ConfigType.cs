namespace ETModel
{
    /// <summary>
    /// Named [Config] values: like the numeric ones, each is the set of AppType roles that load
    /// the table. These tables are read by the game server's systems.
    /// </summary>
    public static class ConfigType
    {
        public const int Activity = (int)AppType.GameServer;
        public const int Theme = (int)AppType.GameServer;
        public const int ThemeRank = (int)AppType.GameServer;
        public const int Rank = (int)AppType.GameServer;
        public const int FilterOut = (int)AppType.GameServer;
        public const int SingleTon = (int)AppType.GameServer;
        public const int YaMl = (int)AppType.GameServer;
    }
}
