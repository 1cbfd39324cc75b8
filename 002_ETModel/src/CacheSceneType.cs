namespace ETModel
{
    /// <summary>
    /// [Config] value for tables cached with the realm scene; the AppType roles that load it.
    /// </summary>
    public static class CacheSceneType
    {
        public const int Realm = (int)AppType.GameServer;
    }
}
