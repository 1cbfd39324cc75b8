namespace ETHotfix
{
    /// <summary>
    /// Hotfix-side named [Config] values: each is the set of AppType roles that load the table.
    /// Item and Data name client bundles and add no role; the per-table values are the game
    /// server, like their numbered siblings.
    /// </summary>
    public static class ConfigType
    {
        public const int Item = 0;
        public const int Data = 0;
        public const int Server = (int)AppType.GameServer;
        public const int Client = (int)(AppType.ClientH | AppType.ClientM);
        public const int Robot = (int)AppType.Robot;

        public const int Team = (int)AppType.GameServer;
        public const int TaskWeeklyReward = (int)AppType.GameServer;
        public const int ThemeBossTarget = (int)AppType.GameServer;
        public const int ThemeBossTargetReward = (int)AppType.GameServer;
        public const int ThemeDailyGiftConfig = (int)AppType.GameServer;
        public const int ThemeDailyChargedConfig_14 = (int)AppType.GameServer;
        public const int ThemeDailyChargedConfig_15 = (int)AppType.GameServer;
        public const int ThemeDailyChargedConfig_16 = (int)AppType.GameServer;
        public const int ThemeDailyChargedConfig_4000 = (int)AppType.GameServer;
        public const int ThemeDailyChargedConfig_6000 = (int)AppType.GameServer;
        public const int ThemeDisplayChapterConfig = (int)AppType.GameServer;
        public const int ThemeDisplayChapterConfig_1010 = (int)AppType.GameServer;
        public const int ThemeDisplayChapterConfig_1020 = (int)AppType.GameServer;
    }
}
