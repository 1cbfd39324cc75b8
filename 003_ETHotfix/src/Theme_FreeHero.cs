/*
 * Free hero task theme that turns charge events into progress. Each charged unit is worth
 * ChargeScore points on the role's ThemeFreeHero theme.
 */
using System;
using ETModel;
using NLog;

namespace ETHotfix
{
    /// <summary>
    /// 免费英雄
    /// </summary>
    public class Theme_FreeHero : Theme_Task
    {
        /// <summary>
        /// Points added per unit charged: a charge of 6 adds 60 progress.
        /// </summary>
        public const int ChargeScore = 10;

        protected ThemeTaskPoolConfig m_TaskType;
        protected ThemeTaskConfig m_Task;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Event 10002 delivers the role and the charge amount.
            Game.EventSystem.Register<Role, int>(10002, RoleRecordCharged);
        }

        protected override void OnDispose()
        {
            Game.EventSystem.UnRegister(10002, new Action<Role, int>(RoleRecordCharged));
        }

        private void RoleRecordCharged(Role role, int amount)
        {
            ThemeFreeHero theme = role.GetTheme<ThemeFreeHero>(ID);
            if (theme == null) return;
            theme.ProgValue += amount * ChargeScore;
        }
    }
}
