/*
 * Handles message 8416, which leaves the match map. It grants the accumulated MatchMapBonus and,
 * when a match guid is set, reports the outcome to the zone with post 16005. It then clears the
 * temporary match state and sets InMatchMap to false.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_MATCH_RETURN : RoleCommand
    {
        public override ushort GetMsgID() => 8416;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.DiceMapInfo.InMatchMap)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Match type 23 cannot leave through this command.
            if (player.DiceMapInfo.MatchType == 23)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            
            List<BonusInfo> bonusInfo = new List<BonusInfo>();
            foreach (var item in player.DiceMapInfo.MatchMapBonus)
            {
                bonusInfo.Add(BonusInfo.Build(int.Parse(item.Key), (int) item.Value, 0));
            }

            if (bonusInfo.Count > 0)
            {
                player.Role.GiveBonus(bonusInfo, "骰子玩法");
            }
            
            var p4 = player.DiceMapInfo.MatchMapData?.QueryData("p4");
            var p5 = player.DiceMapInfo.MatchMapData.QueryIntList("p5");
            if (!string.IsNullOrEmpty(player.DiceMapInfo.MatchGuid))
            {
                // The report carries the p4 node records, MatchCostMapBonus, the p5 list and the
                // negation of Flawless. It is posted without awaiting a reply.
                Api.Zone.PostDefaultZone(16005, new DData(
                    "player", player.DiceMapInfo.MatchGuid,
                    "guid", player.Guid,
                    "p1", p4,
                    "p2", player.DiceMapInfo.MatchCostMapBonus,
                    "p3", p5,
                    "p4", !player.DiceMapInfo.Flawless
                ));
            }

            player.DiceMapInfo.MatchTempData = null;
            player.DiceMapInfo.MatchMapBonus = null;
            player.DiceMapInfo.MatchCostMapBonus = null;
            player.DiceMapInfo.InMatchMap = false;
            // The flawless record needs both Flawless and MatchReturn; CMD_DICEMAP_MATCH_ROLL sets
            // MatchReturn when a stop or match event carries p16.
            if (player.DiceMapInfo.Flawless && player.DiceMapInfo.MatchReturn)
            {
                player.AddRecord(RecordType.DiceMapMatchFlawless);
            }

            return ResponseUtil.Success;
        }
    }
}
