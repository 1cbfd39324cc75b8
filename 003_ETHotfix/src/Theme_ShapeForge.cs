/*
 * Lets a role claim the basic reward of a finished entry directly; at expiry, every finished and
 * unclaimed entry except key 0 is flagged and sent in one SendBonus.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 七夕集字活动
    /// </summary>
    public class Theme_ShapeForge : Theme_Expired
    {
        public override string DoBonus(Role role, int no)
        {
            var theme = role.GetTheme(Index);
            if (theme == null)
            {
                return TLanguage.Activity_Expired;
            }
            // Both an already claimed entry and an unfinished one report Activity_NoOpen.
            if (theme.IsBonused(no) || !theme.IsFinish(no))
            {
                return TLanguage.Activity_NoOpen;
            }

            var config = theme.GetConfig(no);
            if (config == null)
            {
                return TLanguage.Activity_NoOpen;
            }

            // The flag is set before granting, so a repeated claim is stopped by the IsBonused
            // check.
            theme.SetBonused(no, true);

            role.GiveBonus(config.GetBasicBonusInfo(), Name);

            LogToDB(role, no);

            return null;
        }

        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            Dictionary<int, ThemeConfig> configs = theme.GetConfigs();
            if (configs != null)
            {
                var infos = BonusInfos.Create();
                foreach (var item in configs)
                {
                    // Entry 0 is never paid at expiry.
                    if (item.Key == 0)
                    {
                        continue;
                    }

                    if (!theme.IsBonused(item.Key) && theme.IsFinish(item.Key))
                    {
                        theme.SetBonused(item.Key, true);

                        LogToDB(role, item.Key, expired);

                        infos.Add(item.Value.GetBasicBonusInfo());
                    }
                }
                if (!infos.IsEmpty)
                {
                    SendBonus(role, theme, infos.Export(), expired);
                }
            }
        }
    }
}
