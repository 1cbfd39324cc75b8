/*
 * GM command that edits a player's dice map state, chosen by the string "type". It can reset all
 * progress or set the level, dice number or experience. It can also add buffs, event stop cards or
 * match counts, or replace a node's random event. Unknown types are logged, and every path returns
 * success.
 */
using System;
using ETModel;
namespace ETHotfix
{
    /// <summary>
    /// Dice GM测试
    /// {"cmd":"dice_oper_dev", "type":"reset", "scoreboradTag":0} 清除活动数据，0表示不重置排行榜, 1 表示重置排行榜。
    /// {"cmd":"dice_oper_dev", "type":"setdicelevel", "num":10} level设置为10
    /// {"cmd":"dice_oper_dev", "type":"setdicenum", "num":5} 骰子点数设置为5
    /// {"cmd":"dice_oper_dev", "type":"setdiceexp", "num":123} 骰子经验设置为123
    /// {"cmd":"dice_oper_dev", "type":"buff", "num":3} 给角色buff3 目前是无法穿越障碍
    /// {"cmd":"dice_oper_dev", "type":"eventstop", "num":5, "id":101595} 给玩家添加事件停止卡,可重复添加5张，添加101595 即事件店停止骰子
    /// {"cmd":"dice_oper_dev", "type":"eventmatch", "id":101595} 将事件店全部匹配列表改变
    /// {"cmd":"dice_oper_dev", "type":"randomevent", "index":101, "id":101596} 设置index=101(就是和index字段匹配的格子) ，设置成事件点101596
    /// </summary>
    public class dice_oper : IGMCommand
    {
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            switch (args.QueryString("type"))
            {
                case "reset":
                    // Reset clears the map info and rebuilds nodes at level 1 with 0. It then sets
                    // the balance time to the start of the current game day and zeroes fourteen
                    // records.
                    player.DiceMapInfo.Clear();
                    player.DiceMapNodeContainer.ResetLevelUp(1, 0);
                    player.DiceMapInfo.BalanceTime = DateMgr.Game.GetDayStartTime();
                    player.SetRecord((int)RecordType.Record_System_1062, 0);
                    player.SetRecord((int)RecordType.Record_System_1063, 0);
                    player.SetRecord((int)RecordType.Record_System_1064, 0);
                    player.SetRecord((int)RecordType.Record_System_1065, 0);
                    player.SetRecord((int)RecordType.Record_System_1066, 0);
                    player.SetRecord((int)RecordType.Record_System_1067, 0);
                    player.SetRecord((int)RecordType.Record_System_1068, 0);
                    player.SetRecord((int)RecordType.Record_System_1069, 0);
                    player.SetRecord((int)RecordType.Record_System_1070, 0);
                    player.SetRecord((int)RecordType.Record_System_1073, 0);
                    player.SetRecord((int)RecordType.Record_System_1074, 0);
                    player.SetRecord((int)RecordType.Record_System_1075, 0);
                    player.SetRecord((int)RecordType.Record_System_1076, 0);
                    player.SetRecord((int)RecordType.Record_System_1077, 0);
                    // The level left after Clear is posted to the ADVENTURE_MAP_LEVEL zone rank.
                    Api.Zone.PostDefaultZone(
                        RankType.ADVENTURE_MAP_LEVEL,
                        new DData("player", player.Guid, "score", player.DiceMapInfo.Level)
                    );
                    break;
                case "setdicenum":
                    // This value is stored on the shared DiceMapHelper instance, not on this
                    // player.
                    DiceMapHelper.Instance.DiceNumDebug = args.QueryInt("num");
                    break;
                case "setdicelevel":
                    // Setting a level moves the player to index 1, drops event occupation and
                    // rebuilds nodes for the new level, keeping the current GuardenNum. Unlock 25
                    // is then started without being awaited.
                    player.DiceMapInfo.Level = args.QueryInt("num");
                    player.DiceMapInfo.PosIndex = 1;
                    player.DiceMapInfo.EventOccupationData = new DData();
                    player.DiceMapNodeContainer.ResetLevelUp(player.DiceMapInfo.Level, player.DiceMapNodeContainer.GuardenNum());
                    SingleComponent<UnlockHelper>.Instance.DoUnlock(player, 25).Coroutine();
                    break;
                case "setdiceexp":
                    player.DiceMapInfo.Exp = args.QueryInt("num");
                    break;
                case "buff":
                    int _BuffId = args.QueryInt("num");
                    DiceMapRandomEventConfig buffConfig = DiceMapRandomEventConfigCategory.Instance.Get(_BuffId);
                    // An unknown buff id is logged and nothing changes. Otherwise the config's Id
                    // and Arg are applied, scoped by InMatchMap.
                    if (buffConfig == null)
                    {
                        Log.Error("错误buff");
                        break;
                    }
                    player.DiceMapInfo.AddBuffTimes(buffConfig.Id, buffConfig.Arg, player.DiceMapInfo.InMatchMap);
                    break;
                case "eventstop":
                    int _Num = args.QueryInt("num");
                    int _Id = args.QueryInt("id");
                    // AddEventStopNum runs once per card, so num 5 adds five cards and zero or
                    // less adds none.
                    for (int i = 0; i < _Num; i++)
                    {
                        player.DiceMapInfo.AddEventStopNum(_Id);
                    }
                    break;
                case "eventmatch":
                    int _MId = args.QueryInt("id");
                    if (player.DiceMapInfo.MatchTimes == null)
                    {
                        player.DiceMapInfo.MatchTimes = new DData();
                    }
                    // This adds 1 to the count under the id's string key, and the reassignment
                    // then goes through the MatchTimes setter.
                    player.DiceMapInfo.MatchTimes.AddInt(_MId.ToString(), 1);
                    player.DiceMapInfo.MatchTimes = player.DiceMapInfo.MatchTimes;
                    break;
                case "randomevent":
                    int _Index = args.QueryInt("index");
                    int _EId = args.QueryInt("id");
                    var node = player.DiceMapNodeContainer.GetNode(player.DiceMapInfo.GetMapLevel(false), _Index);
                    // The node is looked up on the level from GetMapLevel(false). Only an existing
                    // node whose random event is already nonzero gets replaced, so index 101 with
                    // id 101596 changes that node alone.
                    if (node != null && node.RandomEvent != 0)
                    {
                        node.RandomEvent = _EId;
                    }

                    break;
                default:
                    Log.Error("未处理的type" + args.QueryString("type"));
                    break;
            }

            return await ResponseUtil.SuccessTask();
        }
    }
}
