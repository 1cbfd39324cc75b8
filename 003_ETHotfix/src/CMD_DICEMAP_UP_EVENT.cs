/*
 * Handles message 8402. It levels up a Barracks, Mine or GuardenSite event once its stop count
 * reaches the next level's Arg. It updates the max-level record for Barracks and Mine, and adds to
 * a general upgrade counter for all three.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_UP_EVENT : RoleCommand
    {
        public override ushort GetMsgID() => 8402;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("id", 0);
            // Ids of 10000 or more carry the type in their ten-thousands, so 20003 gives type 2.
            // Smaller ids are the type itself.
            var type = (DiceMapNodeType) (id >= 10000 ? id / 10000 : id);
            if (type != DiceMapNodeType.Barracks && type != DiceMapNodeType.Mine &&
                type != DiceMapNodeType.GuardenSite)
            {
                return ResponseUtil.CommonError("DiceMap_Node_Error");
            }

            var level = player.DiceMapInfo.GetEventLevel(id);
            var nextLevelConfig = DiceMapRandomEventConfigCategory.Instance.GetEventLevelConfig(type, level + 1);
            // No config for the next level ends the upgrade with DiceMap_Event_Upgrade_Error.
            if (nextLevelConfig == null)
            {
                return ResponseUtil.CommonError("DiceMap_Event_Upgrade_Error");
            }

            if (player.DiceMapInfo.GetEventStopNum(id) < nextLevelConfig.Arg)
            {
                return ResponseUtil.CommonError("DiceMap_Event_Stop_NotEnough");
            }
            player.DiceMapInfo.SetEventLevel(id, level + 1);
            if (type == DiceMapNodeType.Barracks)
            {
                player.SetMaxRecord(RecordType.DiceMapGuardenTwo, level + 1);
            }
            else if (type == DiceMapNodeType.Mine)
            {
                player.SetMaxRecord(RecordType.DiceMapGuardenOne, level + 1);
            }
            player.AddRecord(RecordType.DiceMapGuardenEvent);
            // The log receives the level from before the upgrade.
            TA.LogDiceMapEventUp(player.Role, id, level);
            return ResponseUtil.Success;
        }
    }
}
