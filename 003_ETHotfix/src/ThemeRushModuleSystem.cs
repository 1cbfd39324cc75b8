/*
 * Extension methods that keep a shared rush progress value per theme. AddProgress adds to the
 * module's working data for the theme, and GetProgress reads the data matching the theme's start
 * time. Update pushes each dirty record into the matching theme of every role the player component
 * broadcasts to, then clears the dirty set.
 */
using ETModel;

namespace ETHotfix
{
    public static class ThemeRushModuleSystem
    {
        public static void Update(this ThemeRushModule self)
        {
            foreach (var data in self.SyncDirties)
                SingleComponent<PlayerComponent>.Instance.BroadcastAction(r => self.OnUpdate(r, data), "ThemeRushModule");
            // Cleared only after every dirty record is broadcast, so each record marked dirty is
            // pushed once per Update.
            self.SyncDirties.Clear();
        }

        private static void OnUpdate(this ThemeRushModule self, Role role, ThemeRushData data)
        {
            var theme = role.GetTheme(data.ThemeId);
            // Roles that do not hold this theme are skipped.
            if (theme != null)
            {
                theme.ShareProgValue = data.ProgValue;
            }
        }

        public static void AddProgress(this ThemeRushModule self, Theme theme, int prog)
        {
            var game_data = self.GetWorking(theme.ID);
            // With no working data for the theme the added progress is dropped; GetProgress
            // returns 0 in the same case.
            if (game_data != null)
            {
                game_data.ProgValue += prog;
            }
        }

        public static int GetProgress(this ThemeRushModule self, Theme theme)
        {
            var game_data = self.GetValue(theme.ID, theme.StartTime);
            if (game_data != null)
            {
                return game_data.ProgValue;
            }
            return 0;
        }
    }
}
