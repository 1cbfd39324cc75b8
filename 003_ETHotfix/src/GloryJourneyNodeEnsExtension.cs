/*
 * Resolves a journey node's team from the match team component by TeamIndex and turns it into a
 * battle team marked as a robot. The path runs GetRealTeam, then GetTeamDb to copy the data, then
 * CreateBattleTeam; a missing or empty team gives null at every step. GetPower scales power down
 * for sneak nodes.
 */
using ETModel;
using Google.Protobuf.Collections;

namespace ETHotfix
{
    public static class GloryJourneyNodeEnsExtension
    {
        public static DData GetRealTeam(this GloryJourneyNodeEns self)
        {
            return MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, self.TeamIndex);
        }
        public static DData GetTeamDb(this GloryJourneyNodeEns self)
        {
            DData teamData = null;
            DData original = self.GetRealTeam();
            // A team that is null or has no entries counts as missing; the error is logged and
            // null is returned.
            if (original != null && original.Count > 0)
            {
                teamData = new DData();
                // The data is copied into a fresh DData, so the IsRobot flag below is set on the
                // new object and not on the one held by the match team component.
                DDataHelper.CopyEx(teamData, original);
            }
            else
            {
                Log.Error($"【海岛奇兵】找不到队伍数据：{self.IID}");
                return null;
            }
            teamData.SetBoolean("IsRobot", true);
            return teamData;
        }
        public static BattleTeamData CreateBattleTeam(this GloryJourneyNodeEns self)
        {
            DData teamData = self.GetTeamDb();
            if (teamData == null)
                return null;
            return TeamData.CreateTempTeam(teamData);
        }
        public static long GetPower(this GloryJourneyNodeEns self)
        {
            long power = self.Power;
            if (self.IsSneak)
            {
                // Example: a SneakWeak of 20 gives weak = 8000, and a power of 5000 becomes 5000 *
                // 8000 / 10000 = 4000.
                int weak = ((100 - CommonConfig.GloryJourney_SneakWeak) * 100).int_value;
                power = power * weak / 10000;
            }
            return power;
        }
    }
}
