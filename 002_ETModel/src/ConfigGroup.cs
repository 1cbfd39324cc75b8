namespace ETModel
{
    /// <summary>
    /// [Config] values by table group; each is the AppType roles that load it. Gift codes are
    /// checked on the center server and shown on the game server.
    /// </summary>
    public static class ConfigGroup
    {
        public const int Main = (int)AppType.GameServer;
        public const int SuSuQu = (int)(AppType.GameServer | AppType.CenterServer);
    }
}
