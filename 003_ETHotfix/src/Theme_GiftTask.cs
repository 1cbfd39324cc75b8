/*
 * Gift task theme: each charge event adds its amount to task progress. On every step, finished
 * task rewards are paid when the server is activated.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class Theme_GiftTask : Theme_ExpiredTask
    {
        protected override void OnInitialized()
        {
            // Event 10002 delivers the role and the charge amount. base.OnInitialized is not
            // called here.
            Game.EventSystem.Register<Role, int>(10002, RoleRecordCharged);
        }

        protected override void OnDispose()
        {
            Game.EventSystem.UnRegister(10002, new Action<Role, int>(RoleRecordCharged));
        }

        protected override void OnStep(Role role, Theme theme)
        {
            if (IsServerActivated(theme))
            {
                // Task rewards are paid on each step as well as on close.
                DoExpireTaskBonus(role, theme);
            }
        }

        private void RoleRecordCharged(Role role, int amount)
        {
            Theme theme = role.GetTheme(ID);
            if (theme == null) return;
            theme.AddProgressValue(amount);
        }
    }
}
