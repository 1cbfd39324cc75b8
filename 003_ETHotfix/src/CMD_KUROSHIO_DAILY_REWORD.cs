/*
 * Settles a Kuroshio theme reward for one day slot per call. It first checks that the theme
 * exists, is not expired and has a non-zero ProgLong1. It then counts the days between today and
 * the day of the time held in the player's Guid. An unclaimed previous-day slot is paid first.
 * Today's slot is tried only if that slot is already claimed or diffDay is below 1, and only
 * between 21:00 and 24:00. Each payout grants the config bonuses, marks the slot and clears
 * ProgLong1.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_KUROSHIO_DAILY_REWORD : RoleCommand
    {
        public override ushort GetMsgID() =>(ushort) 7003;
        public override async ETModel.ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Both inputs default to 0 when absent; type 0 matches neither switch case, so such a
            // request ends in plain success.
            var themeId = args.QueryInt("Theme", 0);
            var type = args.QueryInt("type", 0);
            var theme = player.Role.GetTheme(themeId);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            // ProgLong1 picks the level config for the bonus and is reset to 0 after each payout,
            // so a repeat call returns success here without granting anything.
            if (theme.ProgLong1 == 0)
            {
                return ResponseUtil.Success;
            }
            var hour = DateMgr.Game.GetHourOfDay();
            // Example: if the Guid's time falls on local day 10 and today is day 12, diffDay is 2,
            // so the previous-day slot is 1 and today's slot is 2.
            var diffDay = DateMgr.Game.GetLocalDay() - DateMgr.Game.GetLocalDay(IdGenerater.GetTime(RadixHelper.UID(player.Guid)));
            
            //次日奖励
            if(diffDay - 1 >= 0)
            {
                // Type 32 must go with a ThemeKuroshioJoy theme and type 33 with a ThemeKuroshio
                // theme, because each case casts the theme to that class.
                switch (type)
                {
                    case 32:
                    {
                        if (!(theme as ThemeKuroshioJoy).GetKuroshioJoyDailyValue(diffDay - 1))
                        {
                            List<BonusInfo> bonusInfos = KuroshioLevelConfigCategory.Instance.GetConfig(themeId, theme.ProgLong1).GetBonusInfos();
                            for (int i = 0; i < bonusInfos.Count; i++)
                            {
                                PlayerExtension.GiveBonus(player, bonusInfos[i].ClassId, bonusInfos[i].Amount, "黑潮挑战");
                            }

                            (theme as ThemeKuroshioJoy).SetKuroshioJoyDailyValue(diffDay - 1);
                            // Clearing ProgLong1 after marking the slot makes the ProgLong1 check
                            // above block further payouts until it is set again.
                            theme.ProgLong1 = 0;
                            return ResponseUtil.Success;
                        }
                        // The slot is already claimed, so break leaves the switch and falls
                        // through to the same-day check below.
                        break;
                    }
                    case 33:
                    {
                        if (!(theme as ThemeKuroshio).GetKuroshioDailyValue(diffDay - 1))
                        {
                            List<BonusInfo> bonusInfos = KuroshioLevelConfigCategory.Instance.GetConfig(themeId, theme.ProgLong1).GetBonusInfos();
                            for (int i = 0; i < bonusInfos.Count; i++)
                            {
                                PlayerExtension.GiveBonus(player, bonusInfos[i].ClassId, bonusInfos[i].Amount, "黑潮挑战");
                            }

                            (theme as ThemeKuroshio).SetKuroshioDailyValue(diffDay - 1);
                            theme.ProgLong1 = 0;
                            return ResponseUtil.Success;
                        }
                        break;
                    }
                }
            }

            //当日奖励 
            if (hour >= 21 && hour < 24)
            {
                // Same grant path as above, keyed by diffDay instead of diffDay - 1.
                switch (type)
                {
                    case 32:
                    {
                        if (!(theme as ThemeKuroshioJoy).GetKuroshioJoyDailyValue(diffDay))
                        {
                            List<BonusInfo> bonusInfos = KuroshioLevelConfigCategory.Instance.GetConfig(themeId, theme.ProgLong1).GetBonusInfos();
                            for (int i = 0; i < bonusInfos.Count; i++)
                            {
                                PlayerExtension.GiveBonus(player, bonusInfos[i].ClassId, bonusInfos[i].Amount, "黑潮挑战");
                            }

                            (theme as ThemeKuroshioJoy).SetKuroshioJoyDailyValue(diffDay);
                            theme.ProgLong1 = 0;
                            return ResponseUtil.Success;
                        }
                        break;
                    }
                    case 33:
                    {
                        if (!(theme as ThemeKuroshio).GetKuroshioDailyValue(diffDay))
                        {
                            List<BonusInfo> bonusInfos = KuroshioLevelConfigCategory.Instance.GetConfig(themeId, theme.ProgLong1).GetBonusInfos();
                            for (int i = 0; i < bonusInfos.Count; i++)
                            {
                                PlayerExtension.GiveBonus(player, bonusInfos[i].ClassId, bonusInfos[i].Amount, "黑潮挑战");
                            }

                            (theme as ThemeKuroshio).SetKuroshioDailyValue(diffDay);
                            theme.ProgLong1 = 0;
                            return ResponseUtil.Success;
                        }
                        break;
                    }
                }
            }

            // Reached when no slot was paid, whether from the wrong hour, slots already claimed or
            // an unknown type; nothing is granted.
            return ResponseUtil.Success;
        }
    }
}
