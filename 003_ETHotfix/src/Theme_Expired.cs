/*
 * Handlers that pay rewards when a theme closes, but only if IsServerActivated(theme) holds. One
 * pays theme-level rewards, one pays task rewards, and one pays both, levels first. Theme_ExpiredX
 * changes level payout to a sequential scan that stops at the first level the progress has not
 * reached.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 带过期奖励的主题
    /// </summary>
    public class Theme_Expired : AThemeHandler
    {
        protected override void OnClose(Role role, Theme theme)
        {
            if (!IsServerActivated(theme)) return;
            DoExpiredBonus(role, theme);
        }
    }

    public class Theme_ExpiredTask : AThemeHandler
    {
        protected override void OnClose(Role role, Theme theme)
        {
            if (!IsServerActivated(theme)) return;
            DoExpireTaskBonus(role, theme);
        }
    }

    public class Theme_ExpiredAll : AThemeHandler
    {
        protected override void OnClose(Role role, Theme theme)
        {
            if (!IsServerActivated(theme)) return;
            DoExpiredBonus(role, theme);
            DoExpireTaskBonus(role, theme);
        }
    }

    public class Theme_ExpiredX : Theme_Expired
    {
        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            // The scan runs from the first unclaimed level up to the highest level number. It is
            // skipped when FirstUnBonus does not return a positive number.
            int maxNo = theme.GetMaxNo();
            int firstNo = theme.FirstUnBonus(maxNo);
            if (firstNo > 0)
            {
                int prog = theme.ProgValue;
                Dictionary<int, ThemeConfig> configs = theme.GetConfigs();
                BonusInfos bonuses = (BonusInfos)BonusInfos.Create();
                for (int i = firstNo; i <= maxNo; i++)
                {
                    // The indexer throws if a number between firstNo and maxNo has no config.
                    ThemeConfig config = configs[i];
                    // Levels are treated as ordered thresholds. For example, with progress 250 and
                    // Conds 100/200/300 from level 2 on, level 2 is paid and the scan stops at 3.
                    if (prog < config.Cond) break;
                    if (!theme.IsBonused(i))
                    {
                        theme.SetBonused(i, true);
                        LogToDB(role, i, expired, false);
                        bonuses.Add(config.GetFinalBonusInfos());
                    }
                }
                if(!bonuses.IsEmpty)
                {
                    SendBonus(role, theme, bonuses.Export(), expired);
                }
            }
        }
    }
}
