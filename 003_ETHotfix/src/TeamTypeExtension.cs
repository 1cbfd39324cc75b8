using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// TeamConfigCategory's team number mapping in the extension form callers use. Rename to .cs
    /// once TeamConfigCategory builds.
    /// </summary>
    public static class TeamTypeExtension
    {
        public static int GetTeam(this TeamType self)
        {
            return TeamConfigCategory.GetTeam(self);
        }

        public static TeamType GetTeamType(this int teamNo)
        {
            return TeamConfigCategory.GetTeamType(teamNo);
        }
    }
}
