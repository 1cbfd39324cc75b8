/*
 * Each charge by a role sets the first config's bit in its SpringOutingWish selection. At each
 * server-activated step, or at expiry, the rewards of every selected config are mailed to the
 * role, and the selection is then cleared. The charge listener is registered at initialization and
 * removed at disposal.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 春游许愿活动
    /// </summary>
    public class Theme_SpringOutingWish : Theme_Expired
    {
        /// <summary>
        /// Localization keys passed to Mail.Localize for the mail title and body.
        /// </summary>
        public const string Mail_SpringOutingWishTittle = "Mail_SpringOutingWishTittle";
        public const string Mail_SpringOutingWishContent = "Mail_SpringOutingWishContent";

        protected override void OnInitialized()
        {
            Game.EventSystem.Register<Role, int>(EventType.RoleCharged, this.RoleRecordCharged);
        }

        protected override void OnDispose()
        {
            Game.EventSystem.UnRegister(EventType.RoleCharged, new System.Action<Role, int>(this.RoleRecordCharged));
        }

        protected override void OnStep(Role role, Theme theme)
        {
            if (IsServerActivated(theme))
            {
                DoExpireTaskBonus(role, theme);
            }
        }

        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            DoExpireTaskBonus(role, theme, expired);
        }

        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var springOutingWish = theme as SpringOutingWish;
            if (springOutingWish.SelectBonus > 0)
            {
                var bonus = new List<BonusInfo>();

                foreach (var item in theme.GetConfigs())
                {
                    // SelectBonus is a bit mask indexed by config key. For example, with the bits
                    // for keys 1 and 3 set, the rewards of configs 1 and 3 are combined into one
                    // attachment.
                    if (BitsHelper.CheckBit(springOutingWish.SelectBonus, item.Key))
                    {
                        bonus.AddRange(item.Value.GetBonusInfos());
                    }
                }

                var config = theme.GetConfig();
                // The mail goes to the theme domain's Guid, carries the theme config's Name with
                // the attachment, and is stamped with the start of the game day.
                MailComponentSystem.Post(Mail.Personal.Create(Mail.Localize(Mail_SpringOutingWishTittle), Mail.Localize(Mail_SpringOutingWishContent))
                    .SetAttach(bonus, config.Name, false)
                    .SetSendTime(DateMgr.Game.GetDayStartTime()), theme.Domain.Guid);
            }
            // Cleared on every settlement, so a selection pays at most once.
            springOutingWish.SelectBonus = 0;
        }

        private void RoleRecordCharged(Role role, int amount)
        {
            var theme = role.GetTheme(this.ID);
            if (theme is SpringOutingWish springOutingWish)
            {
                // The charge amount is not used; any charge sets the same first-config bit.
                springOutingWish.SetBonusSelect(springOutingWish.GetFirstConfig().Id, true);
            }
        }
    }

}
