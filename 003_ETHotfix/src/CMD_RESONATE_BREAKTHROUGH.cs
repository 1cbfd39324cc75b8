/*
 * Handles message 2105. Once the resonance-max feature is unlocked and the resonance unit level
 * has reached the threshold in the UnitResonateLvUp unlock config, it refreshes the resonance
 * level limit, queues a client update notice and replies with the role's exported bonus.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_BREAKTHROUGH : RoleCommand //共鸣等级突破
    {
        public override ushort GetMsgID()
        {
            return 2105;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonanceMax())
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            int curLevel = player.Role.ResonanceInfo.UnitLevel;
            var unlockConfig = SingleComponent<UnlockHelper>.Instance.GetConfig(FunctionUnlockIdConst.UnitResonateLvUp);
            // Levels below the configured UnlockValue are rejected before any state changes.
            if (curLevel < unlockConfig.UnlockValue) {
                return ResponseUtil.CommonError("Unit_Resonate_BreakThroughLv");
            }
            player.Role.ResonanceInfo.RefreshLevelLimit();
            player.AddExtraMessage(ExtraMessageType.UpdateUnlockResonanceLv);
            return new DData("bonus", player.Role.ExportBonus());
        }
    }
}
