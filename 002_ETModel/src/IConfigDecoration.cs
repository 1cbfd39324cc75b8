namespace ETModel
{
    /// <summary>
    /// [Config] value of a table with a single category; the AppType roles that load it.
    /// </summary>
    public static class IConfigDecoration
    {
        public const int Unique = (int)AppType.GameServer;
    }
}
