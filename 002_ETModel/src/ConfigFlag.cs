namespace ETModel
{
    /// <summary>
    /// [Config] value for tables that every server role loads.
    /// </summary>
    public static class ConfigFlag
    {
        public const int AllService = (int)AppType.AllServer;
    }
}
