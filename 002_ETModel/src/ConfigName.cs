namespace ETModel
{
    /// <summary>
    /// [Config] values named after their table; each is the AppType roles that load it.
    /// </summary>
    public static class ConfigName
    {
        public const int ShapeChipConfig = (int)AppType.GameServer;
        public const int ShapeFactoryConfig = (int)AppType.GameServer;
    }
}
