/*
 * Handles message 8414, which completes the special event on the current match-map node
 * (node-container level 0). It grants the event's bonus, marks the node done, records it in
 * MatchMapData under p4 keyed by node index, and bumps the record counter for that event type.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_MATCH_EVENT_FINISH : RoleCommand
    {
        public override ushort GetMsgID() => 8414;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var posIndex = player.DiceMapInfo.MatchPosIndex;
            var curNodeEns = player.DiceMapNodeContainer.GetNode(0, posIndex);
            if (curNodeEns.IsDone)
            {
                return ResponseUtil.CommonError("DiceMap_Event_IsDone");
            }

            if (curNodeEns.MatchEventType != 1 && curNodeEns.MatchEventType != 2)
            {
                return ResponseUtil.CommonError("DiceMap_Node_Error");
            }

            var result = new DData();
            // The bonus event id is 170000 plus the match event type, so type 2 uses 170002. The
            // result object passed in here is what the client receives.
            player.DiceMapInfo.GiveBonusEvent(170000 + curNodeEns.MatchEventType, result);
            curNodeEns.SetDone(true);
            var p4 = player.DiceMapInfo.MatchMapData?.QueryData("p4") ?? new DData();
            // An existing p4 entry for this node is left as it is, so only the first completion is
            // written with its guid and type.
            if (!p4.ContainsKey(curNodeEns.NodeIndex.ToString()))
            {
                p4.Set(curNodeEns.NodeIndex.ToString(), new DData("guid", player.Guid, "type", curNodeEns.MatchEventType));
                player.DiceMapInfo.MatchMapData.Set("p4", p4);
                player.DiceMapInfo.MatchMapData = player.DiceMapInfo.MatchMapData;
            }

            if (curNodeEns.MatchEventType == 1)
            {
                player.AddRecord(RecordType.DiceMapMatchEventOne);
            }
            else if (curNodeEns.MatchEventType == 2)
            {
                player.AddRecord(RecordType.DiceMapMatchEventTwo);
            }

            return result;
        }
    }
}
