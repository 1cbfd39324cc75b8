namespace ETModel
{
    /// <summary>
    /// [Config] values of the unit tables; each is the AppType roles that load it (battle servers
    /// load the game server's tables too).
    /// </summary>
    public static class OptionType
    {
        public const int DATA_NOTE = (int)AppType.GameServer;
        public const int CAN_BONUS = (int)AppType.GameServer;
    }
}
