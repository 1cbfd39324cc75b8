/*
 * Charged theme: each charge event adds its amount to the role's theme progress. On every step,
 * and again on close, unclaimed rewards are paid.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 充值福利
    /// </summary>
    public class Theme_Charged : Theme_Expired
    {
        protected override void OnInitialized()
        {
            // Event 10002 delivers the role and the charge amount.
            Game.EventSystem.Register<Role, int>(10002, RoleRecordCharged);
        }

        protected override void OnDispose()
        {
            // A new delegate over the same instance method compares equal, so this removes the one
            // registered above.
            Game.EventSystem.UnRegister(10002, new System.Action<Role, int>(RoleRecordCharged));
        }

        protected override void OnStep(Role role, Theme theme)
        {
            // Unclaimed rewards are paid on every step, not only at close.
            DoExpiredBonus(role, theme);
        }

        private void RoleRecordCharged(Role role, int amount)
        {
            Theme theme = role.GetTheme(ID);
            if (theme == null) return;
            theme.AddProgressValue(amount);
        }
    }
}
