/*
 * Extension methods over theme module state, keyed by a handler's ID and, where one run is meant,
 * its StartTime. RallyRush methods record a role's per-round bets, add finished matches to the
 * role's theme progress and read per-round match seeds, each acting only while GetWorking returns
 * RallyRushData. Boss data is flattened to and restored from a keyed DData.
 */
using ETModel;

namespace ETHotfix
{
    public static class ThemeModuleSystem
    {
        public static void Start(this ThemeModule self, IThemeHandler handler)
        {
            self.Start(handler.ID, handler.StartTime);
        }

        public static void Stop(this ThemeModule self, IThemeHandler handler)
        {
            self.Stop(handler.ID);
        }

        public static void Clear(this ThemeModule self, IThemeHandler handler)
        {
            if (self.Get(handler.ID, handler.StartTime) is DDirtyObject data) data.Clear();
        }

        // RallyRush

        public static void SetBetting(this RallyRushModule self, Role role, Theme theme, int round, int value)
        {
            if (self.GetWorking(theme.ID) is RallyRushData data)
            {
                // Per-role record of six ints: slot 0 holds the theme's ProgValue2 when the record
                // is first created, slot 1 the time of the latest bet, and slots 2 to 5 the round
                // values written through FragmentArray32.
                var votes = data.GetIntArray(role.Guid);
                if (votes == null)
                {
                    votes = new int[6];
                    votes[0] = theme.ProgValue2;
                }
                votes[1] = DateMgr.Game.Now;
                new FragmentArray32(votes, 2, 4).Set(round, value);
                data.Set(role.Guid, votes);
            }
        }

        public static void SetBetting(this RallyRushModule self, Role role, Theme theme, int[] votes)
        {
            if (self.GetWorking(theme.ID) is RallyRushData data)
            {
                var old_votes = data.GetIntArray(role.Guid);
                if (old_votes == null)
                {
                    old_votes = new int[6];
                    old_votes[0] = theme.ProgValue2;
                }
                old_votes[1] = DateMgr.Game.Now;
                var target = new FragmentArray32(old_votes, 2, 4);
                // Incoming votes fill the round values, while slots 0 and 1 are set exactly as in
                // the single-round overload.
                new FragmentArray32(votes, 4).CopyTo(ref target);
                data.Set(role.Guid, old_votes);
            }
        }

        public static void Balance(this RallyRushModule self, Role role, int themeId, long time, int score)
        {
            if (self.GetWorking(themeId) is RallyRushData data)
            {
                // StartTime must equal time, so a result from an earlier run of the theme is
                // ignored; for example, a score of 120 adds one to ProgValue and 120 to
                // ProgValue2.
                if (role.GetTheme(themeId) is RallyRush theme && theme.StartTime == time)
                {
                    theme.ProgValue += 1;
                    theme.ProgValue2 += score;
                    theme.JoinTimes++;
                }
            }
        }

        public static int GetMatchSeed(this RallyRushModule self, int themeId, int round)
        {
            // Rounds are 1-based up to 30: round 3 reads seeds[2], while round 0 or 31 gives 0, as
            // does missing data.
            if (round <= 0 || round > 30) return 0;
            if (self.GetWorking(themeId) is RallyRushData data)
            {
                var seeds = data.Seeds;
                if (seeds != null && seeds.Length >= round) return seeds[round - 1];
            }
            return 0;
        }

        public static int[] GetMatchSeed(this RallyRushModule self, int themeId)
        {
            if (self.GetWorking(themeId) is RallyRushData data) return data.Seeds;
            return null;
        }

        // boss

        public static DData ExportData(this ThemeBossData self)
        {
            var data = new DData(7);
            data.SetInt("id", self.ThemeId);
            data.SetLong("version", self.StartTime);
            data.SetInt("step", self.Stage);
            data.SetLong("time", self.ServerTime);
            data.SetLong("damage", self.Damage);
            data.SetLong("target", self.TargetDamage);
            return data;
        }

        public static bool ImportData(this ThemeBossData self, DData data)
        {
            // Single | evaluates every TrySet, so all four fields are attempted, and the result is
            // true if any of them succeeded; id and version are not read back.
            return false
            | self.TrySetInt(data, "step")
            | self.TrySetLong(data, "time")
            | self.TrySetLong(data, "damage")
            | self.TrySetLong(data, "target")
            ;
        }
    }
}
