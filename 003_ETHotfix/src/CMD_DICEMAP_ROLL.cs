/*
 * Handles message 8400, one dice roll on the main map at DiceMapInfo.Level. The current node must
 * be done or be the start node, and the player must not already have enough exp for the next
 * level. A dice point is also needed unless the node carries MapReplenish. After choosing a buff
 * and rolling, it moves PosIndex, charges or waives the point, fires stop events on passed grids
 * and the normal event on the landing grid, and then adds eventVal to Exp and grants progress and
 * 2 DiceScore.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_ROLL : RoleCommand
    {
        public override ushort GetMsgID() => 8400;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var adMaxROll = args.QueryBoolean("a", false);
            var result = new DData();
            var mapLevel = player.DiceMapInfo.Level;
            var posIndex = player.DiceMapInfo.PosIndex;
            var curLevelConfig = DiceMapLevelConfigCategory.Instance.Get(mapLevel);

            var mapInfo = DiceMapHelper.Instance.GetMapInfo(curLevelConfig.Map);
            var txNode = mapInfo.GetNode(posIndex);
            var curNodeEns = player.DiceMapNodeContainer.GetNode(mapLevel, posIndex);
            if (!curNodeEns.IsDone && txNode.Type != (int) DiceMapNodeType.Start)
            {
                return ResponseUtil.CommonError("DiceMap_Node_Error");
            }
            var nextLevelConfig = DiceMapLevelConfigCategory.Instance.Get(mapLevel + 1);
            var curExp = player.DiceMapInfo.Exp;
            // At max level nextLevelConfig is null, the lifted comparison null <= curExp is false,
            // and nothing blocks the roll. With a next-level Exp of 500 and 500 exp, the roll is
            // refused until CMD_DICEMAP_UPGRADE runs, unless the node is MapReplenish.
            if (nextLevelConfig?.Exp <= curExp && curNodeEns.MysteryType != (int) DiceMapMysteryType.MapReplenish)
            {
                return ResponseUtil.CommonError("DiceMap_Can_Upgrade");
            }
            if (curNodeEns.MysteryType != (int) DiceMapMysteryType.MapReplenish &&
                !player.Role.CheckCost(Item.DicePoint, 1))
                return ResponseUtil.CommonError("NotEnough_Item");

            var checkMapType = DiceMapMysteryType.None;
            if (player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.MoreRoll))
            {
                checkMapType = DiceMapMysteryType.MoreRoll;
            }
            else if (player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.ToEvent))
            {
                checkMapType = DiceMapMysteryType.ToEvent;
            }

            var checkRollVal = 0;
            // The first two rolls pass checkRollVal 2 to GetRandomGrid. Each sets one of two
            // records, so this happens only twice per player.
            if (!player.HasRecord(RecordType.DiceMapGuardenBonus1))
            {
                checkRollVal = 2;
                player.SetRecord(RecordType.DiceMapGuardenBonus1, true);
            }
            else if (!player.HasRecord(RecordType.DiceMapGuardenBonus2))
            {
                checkRollVal = 2;
                player.SetRecord(RecordType.DiceMapGuardenBonus2, true);
            }

            var (toGrid, rollVal, eventVal, moreRoll) = DiceMapHelper.Instance.GetRandomGrid(player.Role, mapInfo, posIndex, checkRollVal, checkMapType, 6);
            result.SetInt("f", posIndex);
            result.SetInt("t", toGrid);
            result.SetInt("r", rollVal);
            result.SetInt("p1", eventVal);
            var p2 = new List<int>();
            // MoreRoll is always reported in p2. ToEvent is reported only when moreRoll comes back
            // true; otherwise AddBuffTimes is called for it.
            if (checkMapType == DiceMapMysteryType.MoreRoll)
            {
                p2.Add((int) checkMapType);
            }
            else if (checkMapType == DiceMapMysteryType.ToEvent)
            {
                if (moreRoll)
                {
                    p2.Add((int) checkMapType);
                }
                else
                {
                    player.DiceMapInfo.AddBuffTimes((int) checkMapType);
                }
            }
            
            player.DiceMapInfo.PosIndex = toGrid;
            // Item totals are read before the dice point is charged below, so the roll log records
            // the pre-cost counts.
            var p3 = (int) player.GetItemNum(Item.DicePoint);
            var redGem = (int) player.GetItemNum(Item.RedGem);
            var diceScore = (int) player.GetItemNum(Item.DiceScore);
            var matryEvent = DiceMapRandomEventConfigCategory.Instance.Get((int) DiceMapRandomEvent.MatryLackSuper);
            // Rolling from a MapReplenish node is free and clears the marker. Otherwise the NoCost
            // buff waives the point when rollVal % 2 equals SubArgs[0] of the MatryLackSuper
            // config and a 0..99 draw is at least SubArgs[1]. For example, SubArgs [1, 40] waives
            // an odd roll 60% of the time; in every other case one point is charged.
            if (curNodeEns.MysteryType == (int) DiceMapMysteryType.MapReplenish)
            {
                curNodeEns.MysteryType = (int) DiceMapMysteryType.None;
            }
            else
            {
                if (player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.NoCost) &&
                    rollVal % 2 == matryEvent.SubArgs[0] &&
                    RandomX.I.Next(0, 100) >= matryEvent.SubArgs[1])
                {
                    result.SetBoolean("n", true);
                    p2.Add((int) DiceMapRandomEvent.MatryLackSuper);
                }
                else
                {
                    player.CostItem(Item.DicePoint, 1, "骰子玩法消耗");
                }
            }

            DData stopMapData = null;
            // Each grid strictly between start and landing gets a stop event, and indexes past
            // MaxIndex wrap. For example, MaxIndex 20, start 18 and i 4 give grid 2.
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

                var sData = player.DiceMapInfo.TriggerStopEvent(player.Role, gridIndex);
                if (sData != null && sData.Count > 0)
                {
                    if (stopMapData == null)
                    {
                        stopMapData = new DData();
                    }

                    stopMapData.SetData(gridIndex.ToString(), sData);
                }
            }

            if (stopMapData != null)
            {
                result.SetData("s", stopMapData);
            }

            // TriggerNormalEvent can append ids to p2 through the ref parameter. A null result
            // ends the roll with DiceMap_No_Event.
            var eData = player.DiceMapInfo.TriggerNormalEvent(player.Role, ref p2);
            if (eData == null)
            {
                return ResponseUtil.CommonError("DiceMap_No_Event");
            }

            // The landing node is marked MapReplenish when the start node is not Guarden, the
            // Again buff is active and the roll equals the Shop config's SubArgs[0]. The next roll
            // from that node then costs nothing.
            matryEvent = DiceMapRandomEventConfigCategory.Instance.Get((int) DiceMapRandomEvent.Shop);
            if (txNode.Type != (int) DiceMapNodeType.Guarden &&
                player.DiceMapInfo.TryMysteryType(DiceMapMysteryType.Again) &&
                matryEvent.SubArgs[0] == rollVal)
            {
                player.DiceMapNodeContainer.GetNode(mapLevel, toGrid).MysteryType = (int) DiceMapMysteryType.MapReplenish;
                p2.Add((int)DiceMapRandomEvent.Shop);
            }

            // eventVal from GetRandomGrid is the exp gain that CMD_DICEMAP_UPGRADE checks against
            // the next level's Exp.
            player.DiceMapInfo.Exp += eventVal;

            player.Role.GiveBonus(Item.DiceScore, 2, "骰子玩法事件", 1);
            player.Role.AddRecord(RecordType.DiceMapMove, 1);
            player.Role.AddDailyTaskProg(DailyTaskType.DiceMap, 1);
            player.Role.AddThemeProg((int) ActiveThemeCategory.SummerActive);
            result.SetData("e", eData);
            result.Set("p2", p2);
            TA.LogDiceMapRoll(player.Role, adMaxROll, curLevelConfig.Map, rollVal, posIndex, p3, redGem, diceScore);
            return result;
        }
    }
}
