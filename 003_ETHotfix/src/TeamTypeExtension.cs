using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// TeamConfig's team number mapping in the extension form callers use.
    /// </summary>
    public static class TeamTypeExtension
    {
        public static int GetTeam(this TeamType self)
        {
            return TeamConfig.GetTeam(self);
        }

        public static TeamType GetTeamType(this int teamNo)
        {
            return TeamConfig.GetTeamType(teamNo);
        }
    }
}
