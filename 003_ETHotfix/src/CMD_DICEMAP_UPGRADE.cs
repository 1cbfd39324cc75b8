/*
 * Handles message 8404. It raises the main-map level once Exp reaches the next level's Exp. It
 * then resets event occupation and rebuilds nodes for the new level, keeping the current guarden
 * count. Finally it returns the player to position 1, reports the new level to the zone with post
 * 16002, and starts unlock 25 without awaiting it.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_UPGRADE : RoleCommand
    {
        public override ushort GetMsgID() => 8404;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var curLevel = player.DiceMapInfo.Level;
            var nextLvConfig = DiceMapLevelConfigCategory.Instance.Get(curLevel + 1);
            // Exp is not reduced on upgrade, so the same total keeps counting toward later levels'
            // thresholds.
            if (nextLvConfig == null || player.DiceMapInfo.Exp < nextLvConfig.Exp)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            player.DiceMapInfo.Level += 1;
            player.DiceMapInfo.EventOccupationData = new DData();
            player.DiceMapNodeContainer.ResetLevelUp(player.DiceMapInfo.Level, player.DiceMapNodeContainer.GuardenNum());
            player.DiceMapInfo.PosIndex = 1;
            player.SetRecord(RecordType.DiceMapUpNum, player.DiceMapInfo.Level);
            TA.LogDiceMapUp(player.Role);
            Api.Zone.PostDefaultZone(16002, new DData("player", player.Guid, "score", player.DiceMapInfo.Level));
            SingleComponent<UnlockHelper>.Instance.DoUnlock(player, 25).Coroutine();
            return ResponseUtil.Success;
        }
    }
}
