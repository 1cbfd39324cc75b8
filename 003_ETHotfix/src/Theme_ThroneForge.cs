/*
 * Expiring theme whose entries grant their basic bonus once finished. DoBonus claims one entry
 * directly, and DoExpiredBonus mails every finished, unclaimed entry.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_ThroneForge : Theme_Expired
    {
        public override string DoBonus(Role role, int no)
        {
            var theme = role.GetTheme(Index);
            if (theme is null)
                return "Activity_Expired";
            var config = theme.GetConfig(no);
            // A missing config, an entry already claimed and an unfinished entry all get the same
            // Data_Error.
            if (config is null || theme.IsBonused(no) || !theme.IsFinish(no))
                return "Data_Error";
            theme.SetBonused(no, true);
            role.GiveBonus(config.GetBasicBonusInfo(), Name);
            LogToDB(role, no, false, false);
            return null;
        }

        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            var configs = theme.GetConfigs();
            if (configs is not null)
            {
                var infos = BonusInfos.Create();
                foreach (var pair in configs)
                {
                    // Key 0 is left out of expiry payouts; each paid entry is marked bonused
                    // first, so repeats pay nothing.
                    if (pair.Key != 0 && !theme.IsBonused(pair.Key) && theme.IsFinish(pair.Key))
                    {
                        theme.SetBonused(pair.Key, true);
                        LogToDB(role, pair.Key, expired, false);
                        infos.Add(pair.Value.GetBasicBonusInfo());
                    }
                }
                if (!infos.IsEmpty)
                    SendBonus(role, theme, infos.Export(), expired);
            }
        }
    }
}
