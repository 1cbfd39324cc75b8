/*
 * Expiring theme that counts charged amounts as progress while the role's ThemeWelcomeBackBase is
 * in its startup state, and pays expired bonuses on every step.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_WelcomeBackCharged : Theme_Expired
    {
        protected override void OnInitialized()
        {
            Game.EventSystem.Register<Role, int>(EventType.RoleCharged, RoleRecordCharged);
        }

        protected override void OnDispose()
        {
            Game.EventSystem.UnRegister(EventType.RoleCharged, RoleRecordCharged);
        }

        protected override void OnStep(Role role, Theme theme)
        {
            DoExpiredBonus(role, theme);
        }

        private void RoleRecordCharged(Role role, int amount)
        {
            var theme = role.GetTheme(ID);
            if (theme is not null)
            {
                // Charges made outside the startup state add no progress.
                if ((theme as ThemeWelcomeBackBase).IsInStartupState())
                {
                    theme.AddProgressValue(amount);
                }
            }
        }
    }
}
