/*用于深渊废墟战斗的开启*/

using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Handles message 8900, opening a rift battle once the rift theme is open and within its
    /// battle time.
    /// </summary>
    public class CMD_RIFT_PLAY : RoleCommand //深渊废墟战斗
    {
        public override ushort GetMsgID() { return 8900; } //深渊废墟开始战斗

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            Theme rift = player.Role.GetThemeByType(ThemeType.RiftBattle);
            if (rift == null || !rift.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            
		if (!rift.CheckGiftInBattleTime())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            int level = args.QueryInt("riftlv");
            // Levels above 700, or more than one above the highest cleared level ProgValue, are
            // rejected. With ProgValue 10, levels up to 11 are allowed.
            if (level > 700) {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (level > rift.ProgValue + 1) {
                return ResponseUtil.CommonError("Data_Error");
            }
            // A fresh id seeds the battle and is returned to the client. The level is saved in
            // ProgValue2 so that message 8901 can check it at settlement.
            long seed = IdGenerater.GenerateId();
			DData response = new DData("seed", seed);
            player.AddBattle(BattleType.Rift, seed, TeamType.RiftBoss);
            rift.ProgValue2 = level;

            // 设置当前层数，提交的时候，需要使用
            args.SetInt("step", rift.Step);
            DData jumpResult = await BattleHelper.StartJumpBattle(BattleType.Rift, player, args, response);
            // A non-null result from StartJumpBattle replaces the normal seed response.
            if (jumpResult != null) return jumpResult;
            return response;
        }
    }
}
