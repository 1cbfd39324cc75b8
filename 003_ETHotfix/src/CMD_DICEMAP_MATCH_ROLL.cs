/*
 * Handles message 8413, one dice roll on the match map. The player must be in the match, not
 * returning and not arrested, and the current level-0 node must be done or hold one of six listed
 * random events. After choosing a mystery buff and calling GetRandomGrid, it fires a stop event
 * for each grid passed and the match event on the landing grid. A p16 key in any event stops
 * further events and sets MatchReturn. No dice point is spent and no exp is added.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_MATCH_ROLL : RoleCommand
    {
        public override ushort GetMsgID() => 8413;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.DiceMapInfo.InMatchMap || player.DiceMapInfo.MatchReturn)
            {
                return ResponseUtil.CommonError("DiceMap_Node_Error");
            }

            if (player.DiceMapInfo.Arrested)
            {
                return ResponseUtil.CommonError("DiceMap_Node_Error");
            }
            
            var adMaxROll = args.QueryBoolean("a", false);
            var result = new DData();
            // The match map level comes from p1 of MatchMapData, which CMD_DICEMAP_SELECT_MATCH
            // sets from the zone reply, or to 100 for local types.
            var mapLevel = player.DiceMapInfo.MatchMapData.QueryInt("p1", 0);
            var posIndex = player.DiceMapInfo.MatchPosIndex;
            var curLevelConfig = DiceMapLevelConfigCategory.Instance.Get(mapLevel);

            var mapInfo = DiceMapHelper.Instance.GetMapInfo(curLevelConfig.Map);
            var txNode = mapInfo.GetNode(posIndex);
            var curNodeEns = player.DiceMapNodeContainer.GetNode(0, posIndex);
            // An unfinished node may be left only if it holds one of these random events; any
            // other pending event blocks the roll.
            if (!curNodeEns.IsDone)
            {
                if (curNodeEns.RandomEvent != (int)DiceMapRandomEvent.Hamster &&
                    curNodeEns.RandomEvent != (int)DiceMapRandomEvent.Owl &&
                    curNodeEns.RandomEvent != (int)DiceMapRandomEvent.BlackCat &&
                    curNodeEns.RandomEvent != (int)DiceMapRandomEvent.Rabbit &&
                    curNodeEns.RandomEvent != (int)DiceMapRandomEvent.Chocolate &&
                    curNodeEns.RandomEvent != (int)DiceMapRandomEvent.Lollipop)
                {
                    return ResponseUtil.CommonError("DiceMap_Node_Error");
                }
            }

            var checkMapType = DiceMapMysteryType.None;
            // MoreRoll is checked before ToEvent, so at most one of the two is applied per roll.
            if (player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.MoreRoll, true))
            {
                checkMapType = DiceMapMysteryType.MoreRoll;
            }
            else if (player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.ToEvent, true))
            {
                checkMapType = DiceMapMysteryType.ToEvent;
            }

            var (toGrid, rollVal, eventVal, moreRoll) = DiceMapHelper.Instance.GetRandomGrid(player.Role, mapInfo, posIndex, 0, checkMapType, 6);
            result.SetInt("f", posIndex);
            result.SetInt("t", toGrid);
            result.SetInt("r", rollVal);
            result.SetInt("p1", eventVal);
            var p2 = new List<int>();
            if (checkMapType == DiceMapMysteryType.MoreRoll)
            {
                p2.Add((int) checkMapType);
            }
            else if (checkMapType == DiceMapMysteryType.ToEvent)
            {
                // MoreRoll is always reported in p2. ToEvent is reported only when moreRoll comes
                // back true; otherwise AddBuffTimes is called for it with isMatch true.
                if (moreRoll)
                {
                    p2.Add((int) checkMapType);
                }
                else
                {
                    player.DiceMapInfo.AddBuffTimes((int) checkMapType, isMatch:true);
                }
            }
            
            player.DiceMapInfo.MatchPosIndex = toGrid;
            var matryEvent = DiceMapRandomEventConfigCategory.Instance.Get((int) DiceMapRandomEvent.MatryLackSuper);
            // A MapReplenish marker on the start node is cleared by this roll, and the NoCost
            // check is skipped. Otherwise NoCost fires when rollVal % 2 equals SubArgs[0] of the
            // MatryLackSuper config and a 0..99 draw is at least SubArgs[1]. For example, SubArgs
            // [0, 30] fires for an even roll 70% of the time, setting n and adding the event id to
            // p2.
            if (curNodeEns.MysteryType == (int) DiceMapMysteryType.MapReplenish)
            {
                curNodeEns.MysteryType = (int) DiceMapMysteryType.None;
            }
            else if (player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.NoCost, true) &&
                    rollVal % 2 == matryEvent.SubArgs[0] && RandomX.I.Next(0, 100) >= matryEvent.SubArgs[1])
            {
                result.SetBoolean("n", true);
                p2.Add((int)DiceMapRandomEvent.MatryLackSuper);
            }

            DData stopMapData = null;
            var abort = false;
            // Visits each grid strictly between start and landing, with i from 1 to rollVal-1.
            // Indexes past MaxIndex wrap by subtracting MaxIndex; for example, MaxIndex 20,
            // posIndex 19 and i 3 give grid 2.
            for (int i = 1; i < rollVal; i++)
            {
                var gridIndex = 0;
                if (i + posIndex > mapInfo.MaxIndex)
                {
                    gridIndex = i + posIndex - mapInfo.MaxIndex;
                }
                else
                {
                    gridIndex = i + posIndex;
                }

                var sData = player.DiceMapInfo.TriggerStopEvent(player.Role, gridIndex, true);
                if (sData != null && sData.Count > 0)
                {
                    if (stopMapData == null)
                    {
                        stopMapData = new DData();
                    }

                    stopMapData.SetData(gridIndex.ToString(), sData);
                    // A p16 key halts the walk at once, skips the landing match event, and later
                    // sets MatchReturn.
                    if (sData.ContainsKey("p16"))
                    {
                        abort = true;
                        break;
                    }
                }
            }

            if (stopMapData != null)
            {
                result.SetData("s", stopMapData);
            }

            DData eData = null;
            if (!abort)
            {
                // TriggerMatchEvent can append ids to p2 through the ref parameter. A null result
                // ends the roll with DiceMap_No_Event.
                eData = player.DiceMapInfo.TriggerMatchEvent(player.Role, ref p2, true);
                if (eData == null)
                {
                    return ResponseUtil.CommonError("DiceMap_No_Event");
                }

                if (eData.ContainsKey("p16"))
                {
                    abort = true;
                }
            }

            if (!abort)
            {
                // The Shop config is reused here. When the start node is not Guarden, the Again
                // buff is active and the roll equals SubArgs[0], the landing node is marked
                // MapReplenish, so the next roll from it takes the MapReplenish branch above.
                matryEvent = DiceMapRandomEventConfigCategory.Instance.Get((int) DiceMapRandomEvent.Shop);
                if (txNode.Type != (int) DiceMapNodeType.Guarden &&
                    player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.Again, isMatch: true) &&
                    matryEvent.SubArgs[0] == rollVal)
                {
                    player.DiceMapNodeContainer.GetNode(0, toGrid).MysteryType = (int)DiceMapMysteryType.MapReplenish;
                    p2.Add((int)DiceMapRandomEvent.Shop);
                }
            }
            else
            {
                player.DiceMapInfo.MatchReturn = true;
            }

            // e is null when a stop event aborted the walk before the match event.
            result.SetData("e", eData);
            result.Set("p2", p2);
            // The item totals are logged as zero for match rolls.
            TA.LogDiceMapRoll(player.Role, adMaxROll, curLevelConfig.Map, rollVal, posIndex, 0, 0, 0);
            return result;
        }
    }
}
