/*
 * Starts a Kuroshio boss battle for a theme. It rejects the request from EndTime minus 10800
 * onward and picks the battle type from the theme id: 32 is KuroshioJoy, 33 is Kuroshio, and
 * anything else is an error. It then registers a new seed, stores the theme's RefConfig as the
 * boss id the settle command will demand, and runs StartJumpBattle at once when isJump is set.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 黑潮之影PvE限时活动
    /// </summary>
    public class CMD_KUROSHIO_START_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 7000;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int themeId = args.QueryInt("id");
            Theme theme = player.Role.GetTheme(themeId);
            int kuroshioType = theme.GetConfig().ThemeId;

            if (DateMgr.Game.Now >= theme.EndTime - 10800L)
                return ResponseUtil.CommonError("Activity_Over");

            // The theme id is written into args under Theme, the key the settle command reads,
            // before args can be handed to StartJumpBattle.
            args.SetInt("Theme", theme.ID);

            var seed = IdGenerater.GenerateId();
            var response = new DData("seed", seed);

            BattleType battleType = BattleType.None;
            switch (kuroshioType)
            {
                case 32:
                    battleType = BattleType.KuroshioJoy;
                    player.AddBattle(BattleType.KuroshioJoy, seed);
                    break;
                case 33:
                    battleType = BattleType.Kuroshio;
                    player.AddBattle(BattleType.Kuroshio, seed);
                    break;
                default:
                    return ResponseUtil.CommonError("Data_Error");
            }


            TA.LogKuroshio(player.Role, theme, kuroshioType, 400, theme.GetConfig().RefConfig);
            // The boss id is both saved on SerProfile and returned, so the client can send it back
            // when settling.
            player.Role.SerProfile.KuroshioBossID = theme.GetConfig().RefConfig;
            response.SetInt("BossId", player.Role.SerProfile.KuroshioBossID);

            player.AddBattle(battleType, seed);
            if (args.QueryBoolean("isJump"))
            {
                // A jumped battle returns StartJumpBattle's error as it is; on success the
                // response keeps the seed and BossId.
                DData error = await BattleHelper.StartJumpBattle(battleType, player, args, response);
                if (error != null)
                    return error;
            }

            return response;
        }
    }
}
