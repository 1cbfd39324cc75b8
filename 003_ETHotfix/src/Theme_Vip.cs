/*
 * Claims rewards for theme entries that have a basic and a VIP tier, tracked per entry by two
 * flags on the theme: Bonused and VipBonused. DoBonus claims one entry on request, while
 * DoExpiredBonus sweeps every finished entry and pays whatever the role has not yet claimed. Both
 * methods read and set the same flags, so either path sees what the other has already paid.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_Vip : Theme_Expired
    {
        public override string DoBonus(Role role, int no)
        {
            var theme = role.GetTheme(Index);
            if (theme is null)
                return "Activity_Expired";
            var config = theme.GetConfig(no);
            // Which flag counts as "already claimed" depends on the role's tier: VIP roles are
            // checked against VipBonused, others against Bonused.
            if (config is null || !theme.IsFinish(no) || (theme.IsVip ? theme.IsVipBonused(no) : theme.IsBonused(no)))
                return "Activity_Expired";
            if (theme.IsVip)
            {
                // If the basic tier was already claimed, only the VIP rewards are given; otherwise
                // GetBonusInfos is used.
                var infos = theme.IsBonused(no) ? config.GetVipBonusInfos() : config.GetBonusInfos();
                // Both flags are set, so a later claim or the expiry sweep skips this entry.
                theme.SetBonused(no, true);
                theme.SetVipBonused(no, true);
                role.GiveBonus(infos, Name);
                DoExtraBonus(role, theme, BuildExtraBonus(role, theme, config));
                LogToDB(role, no, false, true);
            }
            else
            {
                // Only Bonused is set, so a role that later becomes VIP can still claim the VIP
                // rewards here.
                theme.SetBonused(no, true);
                role.GiveBonus(config.GetBasicBonusInfo(), Name);
                LogToDB(role, no, false, false);
            }
            return null;
        }

        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            // Favor-pass themes without NewFlag pay nothing on expiry.
            if (theme is ThemeFavorPass themeFavorPass && !themeFavorPass.NewFlag)
            {
                return;
            }

            var configs = theme.GetConfigs();
            if (configs is not null)
            {
                BonusInfos extraInfos = null;
                var infos = BonusInfos.Create();
                bool is_vip = theme.IsVip;
                foreach (var pair in configs)
                {
                    // Key 0 is always skipped.
                    if (pair.Key != 0 && !theme.IsVipBonused(pair.Key) && theme.IsFinish(pair.Key))
                    {
                        // The flag is set before the tier check, so entries a non-VIP role already
                        // claimed are closed without paying.
                        theme.SetVipBonused(pair.Key, true);
                        if (is_vip)
                        {
                            if (theme.IsBonused(pair.Key))
                                infos.Add(pair.Value.GetVipBonusInfos());
                            else
                                infos.Add(pair.Value.GetBonusInfos());
                            LogToDB(role, pair.Key, expired, is_vip);
                        }
                        else if (!theme.IsBonused(pair.Key))
                        {
                            infos.Add(pair.Value.GetBasicBonusInfo());
                            LogToDB(role, pair.Key, expired, is_vip);
                        }
                    }
                }
                // All collected rewards go out in one SendBonus call.
                if (!infos.IsEmpty)
                {
                    SendBonus(role, theme, infos.Export(), expired);
                    DoExtraBonus(role, theme, extraInfos);
                }
            }
        }
    }
}
