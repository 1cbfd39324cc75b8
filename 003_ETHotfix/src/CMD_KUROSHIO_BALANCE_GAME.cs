/*
 * Settles a Kuroshio boss battle for a theme and records the damage dealt. The theme must exist,
 * the current time must be before EndTime minus 10800, and the client's BossId must equal the
 * SerProfile.KuroshioBossID set by the start command, which is reset to 0 here. Damage comes from
 * stored jump data or BattleHelper.QueryBattle. It updates the theme's progress fields and rank,
 * and marks the previous day's daily flag for the theme type.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 黑潮之影PvE限时活动
    /// </summary>
    public class CMD_KUROSHIO_BALANCE_GAME : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7001;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int themeId = args.QueryInt("Theme");

            Theme theme = role.GetTheme(themeId);
            //活动已结束
            if (theme == null || DateMgr.Game.Now >= theme.EndTime - 10800L)
                return ResponseUtil.CommonError("Activity_Over");

            int bossId = args.QueryInt("BossId");
            if (bossId != role.SerProfile.KuroshioBossID)
                return ResponseUtil.CommonError("Battle_NotMatch");

            int type = theme.GetConfig().ThemeId;

            BattleType battleType = BattleType.Kuroshio;

            // Theme id 32 selects KuroshioJoy and 33 selects Kuroshio; any other id keeps the
            // Kuroshio default.
            switch (type)
            {
                case 32:
                    battleType = BattleType.KuroshioJoy;
                    break;
                case 33:
                    battleType = BattleType.Kuroshio;
                    break;
            }

            // The player team is fetched here, before RemoveBattle is called, for use in the
            // response.
            DData playerTeam = role.Player.GetBattleTeam(battleType);

            DData db = args.QueryBoolean("isJump") ? role.Player.GetBattleDb(battleType) : null;
            if (db == null)
            {
                db = await BattleHelper.QueryBattle(battleType, role.Player, args);
                // Any non-success result from QueryBattle is returned to the client as it is.
                if (!ErrType.IsSuccess(db))
                    return db;
            }

            long damage = db.QueryLong("checkDamage");

            role.Player.RemoveBattle(battleType);

            role.SerProfile.KuroshioBossID = 0;

            //记录
            theme.ProgLong3 = damage;
            // ProgLong3 holds the latest damage, while ProgLong1 and ProgLong2 only rise. The rank
            // is written only when ProgLong2 rises: with a best of 800 and damage of 900, both
            // become 900 and 900 is inserted.
            if (theme.ProgLong1 < damage)
            {
                theme.ProgLong1 = damage;
            }
            if (theme.ProgLong2 < damage)
            {
                theme.ProgLong2 = damage;
                await SingleComponent<ThemeComponent>.Instance.TryInsertRankAsync(role, theme, damage);
            }

            // dayIndex counts local days from the account's creation time, derived from the role
            // Guid. An account created on day 100 and settling on day 103 gives 3, and flag index
            // 2, the previous day, is set if it is not already.
            int dayIndex = DateMgr.Game.GetLocalDay() - DateMgr.Game.GetLocalDay(IdGenerater.GetTime(RadixHelper.UID(role.Guid)));

            if (dayIndex - 1 >= 0)
            {
                switch (type)
                {
                    case 32:
                        if (!(theme as ThemeKuroshioJoy).GetKuroshioJoyDailyValue(dayIndex - 1))
                            (theme as ThemeKuroshioJoy).SetKuroshioJoyDailyValue(dayIndex - 1);
                        break;
                    case 33:
                        if (!(theme as ThemeKuroshio).GetKuroshioDailyValue(dayIndex - 1))
                            (theme as ThemeKuroshio).SetKuroshioDailyValue(dayIndex - 1);
                        break;
                }
            }

            DData response = new DData();
            // The team and server version are returned only when Define.CheckTeam is on and a team
            // was recorded.
            if (playerTeam != null && Define.CheckTeam)
            {
                response.Set("team", playerTeam);
                response.Set("sver", BattleMgr.FVersion);
            }

            // This is logged with code 500; the start command logs with 400.
            TA.LogKuroshio(role, theme, type, 500, bossId, new DData("damage", damage));
            return response;
        }
    }
}
