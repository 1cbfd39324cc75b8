/*
 * Handles message 8412, entering a match map. Types 16 and 17 need a guid present in the
 * MatchTempData from GET_MATCH and fetch the map from the zone with request 16004. Any other type
 * builds a local reply whose p1 is 100. It then resets the per-match state, spends one use of the
 * type, and rebuilds the level-0 nodes from the reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_SELECT_MATCH : RoleCommand
    {
        public override ushort GetMsgID() => 8412;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var guid = args.QueryString("guid", null);
            var type = args.QueryInt("type", 0);
            // A type with no remaining uses is rejected before anything changes.
            if (player.DiceMapInfo.GetMatchTimes(type) < 1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            DData result;
            if (type == 16 || type == 17)
            {
                if (player.DiceMapInfo.MatchTempData == null)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }

                if (!player.DiceMapInfo.MatchTempData.ContainsKey(guid))
                {
                    return ResponseUtil.CommonError("Data_Error");
                }

                result = await Api.Zone.SendDefaultZone(16004, new DData("guid", guid));
                if (!ErrType.IsSuccess(result))
                {
                    return result;
                }

                player.AddRecord(RecordType.DiceMapMatchNum);
            }
            else
            {
                result = new DData();
                result.Add("p1", 100);
            }
            
            // oldIndex is the previous match map's p1 level, or 0 if there was none. The p4 node
            // records and p5 list are read from the new reply before it replaces MatchMapData.
            var oldIndex = player.DiceMapInfo.MatchMapData?.QueryInt("p1", 0) ?? 0;
            var oldNodeData = result?.QueryData("p4") ?? new DData();
            var oldHideList = result?.QueryIntList("p5");

            player.DiceMapInfo.MatchGuid = guid;
            player.DiceMapInfo.MatchMapData = result;
            player.DiceMapInfo.MatchMapBonus = new DData();
            player.DiceMapInfo.MatchCostMapBonus = new DData();
            player.DiceMapInfo.InMatchMap = true;
            player.DiceMapInfo.Arrested = false;
            player.DiceMapInfo.MatchReturn = false;
            player.DiceMapInfo.MatchType = type;
            // Each match starts unarrested, not returning, flawless, with MatchBrokenScore 2000
            // and cleared match buff counts.
            player.DiceMapInfo.MatchBrokenScore = 2000;
            player.DiceMapInfo.ClearMatchBuffTimes();
            player.DiceMapInfo.Flawless = true;
            var newIndex = result.QueryInt("p1", 0);
            player.DiceMapInfo.SubMatchTimes(type);
            player.DiceMapNodeContainer.ResetMatchMapData(oldIndex, newIndex, oldHideList, type, oldNodeData);
            // p5 is replaced with an empty entry after ResetMatchMapData has used the reply's
            // list.
            player.DiceMapInfo.MatchMapData.SetData("p5", new DData());
            return ResponseUtil.Success;
        }
    }
}
