/*
 * Tells the client whether a Kuroshio daily settlement is due, returning a DData whose settlement
 * flag is true or false. No settlement is due without recorded damage in ProgLong1. Otherwise it
 * is due when the previous day's flag is unset, or, from hour 21 until midnight, when today's flag
 * is unset. Days are counted from the account creation time derived from the player Guid, the same
 * way the settle command indexes these flags.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 黑潮之影PvE限时活动
    /// </summary>
    public class CMD_KUROSHIO_DAILY_SETTLEMENT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7002;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int themeId = args.QueryInt("Theme");

            Theme theme = player.Role.GetTheme(themeId);
            //活动已结束
            if (theme == null || theme.IsExpired())
                return ResponseUtil.CommonError("Activity_Over");

            if (theme.ProgLong1 == 0)
                return new DData("settlement", false);

            int kuroshioType = theme.GetConfig().ThemeId;

            var time = DateMgr.Game.GetHourOfDay();
            var dayIndex = DateMgr.Game.GetLocalDay() - DateMgr.Game.GetLocalDay(IdGenerater.GetTime(RadixHelper.UID(player.Guid)));

            // On the account's first day dayIndex is 0, so the previous-day check is skipped.
            if (dayIndex - 1 >= 0)
            {
                switch (kuroshioType)
                {
                    case 32:
                        if (!(theme as ThemeKuroshioJoy).GetKuroshioJoyDailyValue(dayIndex - 1))//昨天没结算过
                            return new DData("settlement", true);
                        break;
                    case 33:
                        if (!(theme as ThemeKuroshio).GetKuroshioDailyValue(dayIndex - 1))//昨天没结算过
                            return new DData("settlement", true);
                        break;
                }
            }
            // At 22:00 on dayIndex 5, with flag 4 set and flag 5 unset, the result is true; at
            // 20:00 the same flags give false.
            if (time >= 21 && time < 24)
            {
                switch (kuroshioType)
                {
                    case 32:
                        if (!(theme as ThemeKuroshioJoy).GetKuroshioJoyDailyValue(dayIndex))//今天还没结算过
                            return new DData("settlement", true);
                        break;
                    case 33:
                        if (!(theme as ThemeKuroshio).GetKuroshioDailyValue(dayIndex))//今天还没结算过
                            return new DData("settlement", true);
                        break;
                }
            }
            return new DData("settlement", false);
        }
    }
}
