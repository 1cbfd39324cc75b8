namespace ETModel
{
    /// <summary>
    /// [Config] value of a client-facing table; the game server still loads it, as chat's share
    /// draw picks its rows.
    /// </summary>
    public static class EConfigLoadType
    {
        public const int OnlyClient = (int)AppType.GameServer;
    }
}
