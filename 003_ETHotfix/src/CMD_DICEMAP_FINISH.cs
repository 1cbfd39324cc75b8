/*
 * Handles message 8401. It resolves the event on the node at the player's current main-map
 * position, refusing if that node is already done, and returns the event data under key e.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_FINISH : RoleCommand
    {
        public override ushort GetMsgID() => 8401;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var result = new DData();
            var index = player.DiceMapInfo.GetPosIndex();
            if (player.DiceMapNodeContainer.GetNode(player.DiceMapInfo.GetMapLevel(), index).IsDone)
            {
                return ResponseUtil.CommonError("DiceMap_Event_IsDone");
            }
            // A null result means no event applies at this position, so nothing is returned to the
            // client under e.
            var eventData = player.DiceMapInfo.TriggerFinishEvent(player.Role, args);
            if (eventData == null)
            {
                return ResponseUtil.CommonError("DiceMap_No_Event");
            }

            result.SetData("e", eventData);
            return result;
        }
    }
}
