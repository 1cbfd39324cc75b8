/*
 * Ice snow house task theme. Each claimed task adds its first bonus amount to the theme's Diamond
 * counter instead of granting items directly. VIP roles get 20% extra. On expiry the accumulated
 * diamonds are mailed as item 1002.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 冰雪小屋
    /// </summary>
    public class Theme_DiamondHouse : Theme_Task
    {
        private const string Mail_IceSnowHouseTittle = "Mail_IceSnowHouseTittle";
        private const string Mail_IceSnowHouseContent = "Mail_IceSnowHouseContent";
        /// <summary>
        /// Maps this theme's ThemeId to the theme type whose VIP flag applies.
        /// </summary>
        private readonly Dictionary<int, int> m_VipMap = new Dictionary<int, int>() { { 115, 117 } //圣诞小屋
                                                                                    , { 138, 140 } };//万圣节小屋
        public override string DoBonusTask(Role role, int task)
        {
            IceSnowHouse dh = role.GetTheme<IceSnowHouse>(Index);
            if (dh == null) return "Activity_Expired";
            // Only the amount of the task's first bonus entry counts toward the diamond total.
            int amount = dh.GetTaskConfig(task).GetFirstBonus().Amount;
            // Config.ThemeId must be a key of m_VipMap, or the indexer throws.
            if (role.GetThemeByType(m_VipMap[Config.ThemeId])?.IsVip ?? false)
            {
                // Integer math: 50 becomes 60, and 4 stays 4 because 4*20/100 is 0.
                amount += amount * 20 / 100;
            }
            dh.Diamond += amount;
            dh.SetTaskBonused(task, true);
            LogTask(role, task, false, false);
            return null;
        }

        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            int diamond = (theme as IceSnowHouse).Diamond;
            if (diamond > 0)
            {
                // The whole accumulated Diamond total becomes one attachment of item 1002, dated
                // at the start of the current day.
                BonusInfo bonus = BonusInfo.Build(1002, diamond);
                var themesConfig = theme.GetConfig();
                MailComponentSystem.Post(Mail.Personal.Create(Mail.Localize(Mail_IceSnowHouseTittle), Mail.Localize(Mail_IceSnowHouseContent))
                    .SetAttach(bonus, themesConfig.Name).SetSendTime(DateMgr.Game.GetDayStartTime()), theme.Domain.Guid);
            }
        }
    }
}
