/*
 * Server-side request handlers for the secret map feature, each a RoleCommand that reports a
 * message id and handles one client request against the role's SecretMapInfo, node container or
 * assign container. Several node handlers repeat one pattern: decode TriggerPos into a grid
 * coordinate, look up the stored node for the current chapter and map, reject a done node, take
 * the config from the stored node or else from the static map layout, then check type,
 * prerequisites and adjacency before granting rewards through SecretMapInfoSystem and recording
 * the node. Battles need a call order: START_BATTLE stores TriggerPos and Layer in player.Other
 * and registers a seed, and JUMP_BATTLE and BALANCE_GAME refuse to go on unless the request
 * repeats those stored values. Rejections come back as error responses carrying a short error
 * code.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 停止派遣并刷新
    /// </summary>
    public class CMD_SECRETMAP_ASSIGN_REFRESH : RoleCommand
    {
        /// <summary>
        /// The id this command is dispatched on; each handler class in this file returns its own
        /// distinct value.
        /// </summary>
        public override ushort GetMsgID()
        {
            return 6125;
        }

        /// <summary>
        /// Stops a dispatch and refreshes it, optionally paying diamonds (IsQuick) to finish early.
        /// The cost comes from GetQuickCompleteDiamond(endTime, now); if it is positive and
        /// affordable it is charged and the end time is zeroed, so the completion branch below
        /// fires at once. A cost of zero or less charges nothing and leaves the normal expiry test
        /// to decide.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("IID");
            bool isQuick = args.QueryBoolean("IsQuick");
            SecretMapAssignEns ens = player.Role.SecretMapAssignContainer.Get(iid);
            // A missing or already finished dispatch is a quiet success on a plain refresh, but an
            // error on the paid path, so no diamonds are taken for it.
            if (ens == null || ens.IsComplete)
                return ReturnCheck(isQuick);

            SecretMapConfig config = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(ens.Config);
            if (config == null)
                return ReturnCheck(isQuick);

            int endTime = ens.EndTime;
            int now = DateMgr.Game.Now;
            if (isQuick)
            {
                int cost = player.GetQuickCompleteDiamond(endTime, now);
                // Example: with 50 diamonds and a cost of 30, 30 are spent and the dispatch ends
                // now; with 20 diamonds the request fails with NotEnough_Item and nothing changes.
                if (player.Profile.Diamond >= cost && cost > 0)
                {
                    // 消费
                    player.UseDiamond(cost, "秘境战斗");
                    // The stored end time is zeroed so the early finish persists, and the local
                    // copy is zeroed so that endTime <= now holds just below.
                    ens.EndTime = 0;
                    endTime = 0;
                }
                else if (player.Profile.Diamond < cost && cost > 0)
                {
                    return ResponseUtil.CommonError("NotEnough_Item");
                }
            }

            // Without payment this completes only once the timer has really run out; otherwise an
            // empty DData is returned and the dispatch keeps running. Completion sets the node
            // state to Fail and clears the assign list, the same steps REC takes on an expired
            // dispatch.
            if (endTime <= now)
            {
                ens.IsComplete = true;
                SecretMapInfoSystem.RefreshNodeState(ens, (int)ExploreSolitaryState.Fail);
                SecretMapInfoSystem.ClearAssignList(ens);
            }
            return new DData();
        }

        /// <summary>
        /// Chooses the reply for the early exits above, based only on whether the paid path was
        /// asked for.
        /// </summary>
        private DData ReturnCheck(bool isQuick)
        {
            if (isQuick)
                return ResponseUtil.CommonError("Data_Error");
            else
                return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// 领取派遣奖励
    /// </summary>
    public class CMD_SECRETMAP_ASSIGN_REC : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6126;
        }

        /// <summary>
        /// Claims a dispatch reward. An expired dispatch that was never marked complete is finished
        /// here first, so a claim works even without a prior refresh. The reward goes through
        /// RecRewards with the Assign kind, the node goes back to Default, and the entry is removed
        /// from the container, so a second claim with the same IID finds nothing and errors.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("IID");
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            SecretMapAssignEns ens = player.Role.SecretMapAssignContainer.Get(iid);
            if (ens == null)
                return ResponseUtil.CommonError("Data_Error");

            SecretMapConfig config = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(ens.Config);
            if (config == null)
                return ResponseUtil.CommonError("Data_Error");

            // Same finalization as the refresh handler, applied lazily when the end time has
            // passed.
            if (!ens.IsComplete && DateMgr.Game.Now >= ens.EndTime)
            {
                ens.IsComplete = true;
                SecretMapInfoSystem.RefreshNodeState(ens, (int)ExploreSolitaryState.Fail);
                SecretMapInfoSystem.ClearAssignList(ens);
            }

            // A dispatch whose timer is still running cannot be claimed.
            if (!ens.IsComplete)
                return ResponseUtil.CommonError("Data_Error");

            int chapter = ens.Chapter;
            SecretMapInfoSystem.RecRewards(mapInfo, chapter, config, (int)SecretMapRewards.Assign);
            SecretMapInfoSystem.RefreshNodeState(ens, (int)ExploreSolitaryState.Default);
            // Removed by Index, not by the IID used for the lookup.
            player.Role.SecretMapAssignContainer.Remove(ens.Index);
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// 走空格子
    /// </summary>
    public class CMD_SECRETMAP_JUMP : RoleCommand
    {
        /// <summary>
        /// This command overrides only its message id.
        /// </summary>
        public override ushort GetMsgID()
        {
            return 6127;
        }
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public class CMD_SECRETMAP_START_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6128;
        }

        /// <summary>
        /// Starts a battle on a node. After validation it stores TriggerPos and Layer in
        /// player.Other, registers a SecretMap battle under a fresh id-generated seed, and returns
        /// that seed; JUMP_BATTLE later compares the seed the client sends against it.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData response = new DData();
            int triggerPos = args.QueryInt("TriggerPos");
            // TriggerPos is a packed position: it is decoded to a coordinate for map and path
            // checks, and used as-is as the node key.
            Vector2Int coordinate = SecretMapLvInfo.Int2Vec(triggerPos);
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            DData data = mapInfo.ChapterData;
            int map = data.QueryInt("Map");
            var ens = player.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
            // A node with no stored entity counts as untouched; only a done node is rejected.
            if (ens != null && ens.IsDone)
                return ResponseUtil.CommonError("Data_Error");

            AStarPathComponent pathComponent = SecretMapHelper.Instance.GetPathComponent(mapInfo.Chapter, map);
            if (pathComponent == null || pathComponent.IsDisposed)
                return ResponseUtil.CommonError("Data_Error");

            // The target must neighbour the player's current coordinate.
            if (!pathComponent.CheckIsNear(mapInfo.Coordinate, coordinate))
                return ResponseUtil.CommonError("Data_Error");

            var nodeInfo = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, map).GetNode(coordinate);
            // The stored node's config wins when it is nonzero; otherwise the layout default is
            // used. Example: no stored node or a stored Config of 0 gives nodeInfo.Config, a
            // stored Config of 7 gives 7.
            int config = ens == null || ens.Config == 0 ? nodeInfo.Config : ens.Config;
            SecretMapConfig mapConfig = SecretMapConfigCategory.Instance.Get(config);
            if (mapConfig == null)
                return ResponseUtil.CommonError("Data_Error");

            if (!mapConfig.CheckPrePoint(player, mapInfo.Chapter, map))
                return ResponseUtil.CommonError("Data_Error");

            // Layer is validated only for nests; a monster node ignores it here but it is still
            // recorded below.
            int layer = args.QueryInt("Layer");
            SecretMapEventType eventType = (SecretMapEventType)mapConfig.Type;
            switch (eventType)
            {
                // 怪物节点
                case SecretMapEventType.Monster:
                    break;
                // 巣穴节点
                case SecretMapEventType.Nest:
                    // 应打下一层
                    int nextLayer = ens == null ? 0 : ens.Layer;
                    // Layers must be fought in order and within LvCount. Example: stored Layer 2
                    // with LvCount 3 accepts only layer 3; with no stored node only layer 1 is
                    // accepted.
                    if (layer != nextLayer + 1 || layer > mapConfig.LvCount)
                        return ResponseUtil.CommonError("Data_Error");
                    break;
                default:
                    // Every other event type cannot start a battle.
                    return ResponseUtil.CommonError("Data_Error");
            }
            // 记录
            player.Other.SetInt("SecretMapBattleTriggerPos", triggerPos);
            // These two keys are what JUMP_BATTLE and BALANCE_GAME compare against; starting
            // another battle overwrites them.
            player.Other.SetInt("SecretMapBattleLayer", layer);
            // 生成seed
            long seed = IdGenerater.GenerateId();
            // The battle is registered under the SecretMap battle type, so the seed lookup and
            // RemoveBattle elsewhere in this file address it by that type.
            player.AddBattle(BattleType.SecretMap, seed, TeamType.SecretMapMonster);
            response.SetLong("seed", seed);
            return response;
        }
    }

    /// <summary>
    /// 跳过战斗
    /// </summary>
    public class CMD_SECRETMAP_JUMP_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6140;
        }

        /// <summary>
        /// Skips a started battle. It needs the jump feature unlocked, the recorded TriggerPos and
        /// Layer, and the registered seed; it then resolves the level, writes configId and level
        /// into args and lets BattleHelper.StartJumpBattle fill the response or return an error.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            if (!role.SecretMapInfo.IsUnlockJump())
                return ResponseUtil.CommonError("Data_Error");

            Player player = role.Player;
            int triggerPos = args.QueryInt("TriggerPos");
            int layer = args.QueryInt("Layer");

            // 校验当前战斗信息
            if (triggerPos != player.Other.QueryInt("SecretMapBattleTriggerPos") ||
                layer != player.Other.QueryInt("SecretMapBattleLayer"))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }

            long seed = args.QueryLong("seed");
            // 校验seed
            BattleType battleType = BattleType.SecretMap;
            // A seed that differs from the one registered by START_BATTLE means a stale or foreign
            // battle.
            if (seed != role.Player.GetBattleSeed(battleType))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }

            Vector2Int coordinate = SecretMapLvInfo.Int2Vec(triggerPos);
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            int map = mapInfo.ChapterData.QueryInt("Map");
            var ens = player.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
            // Only the done flag is checked here; adjacency and prerequisites are not tested
            // again.
            if (ens != null && ens.IsDone)
                return ResponseUtil.CommonError("Data_Error");

            var nodeInfo = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, map).GetNode(coordinate);
            int config = ens == null || ens.Config == 0 ? nodeInfo.Config : ens.Config;
            SecretMapConfig mapConfig = SecretMapConfigCategory.Instance.Get(config);
            if (mapConfig == null)
                return ResponseUtil.CommonError("Data_Error");

            // Monster nodes use the config's fixed LvID; any other type maps the layer through
            // GetLayerLv after capping it at LvCount.
            int lv = 1;
            if (mapConfig.Type == (int)SecretMapEventType.Monster)
            {
                lv = mapConfig.LvID;
            }
            else
            {
                if (mapConfig.LvCount < layer)
                    return ResponseUtil.CommonError("Data_Error");

                lv = mapConfig.GetLayerLv(layer);
            }
            // 组装OtherParams
            args.SetInt("configId", config);
            // These values are written into the request's own args, which are passed on to the
            // battle helper.
            args.SetInt("level", lv);
            DData response = new DData();
            var errorResponse = await BattleHelper.StartJumpBattle(battleType, role.Player, args, response);
            // A null from the helper means success, and the response it filled is returned.
            if (errorResponse != null)
            {
                return errorResponse;
            }

            return response;
        }
    }

    /// <summary>
    /// 战斗结算
    /// </summary>
    public class CMD_SECRETMAP_BALANCE_GAME : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6129;
        }

        /// <summary>
        /// Settles a battle. It checks the recorded TriggerPos and Layer, resolves config and
        /// level, gets a battle record either from storage (isJump) or from QueryBattleAuto,
        /// compares that record's iswin with the client's isWin, removes the battle, and on a win
        /// grants rewards and advances the node.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            bool isWin = args.QueryBoolean("isWin");
            int triggerPos = args.QueryInt("TriggerPos");
            int layer = args.QueryInt("Layer");
            BattleType battleType = BattleType.SecretMap;
            // 校验当前战斗信息 这里无需校验是否回合已开始 因为战斗未开始
            if (triggerPos != player.Other.QueryInt("SecretMapBattleTriggerPos") ||
                layer != player.Other.QueryInt("SecretMapBattleLayer"))
            {
                // Errors here go through player.CommonError with the battle type.
                return player.CommonError(battleType, "Battle_NotMatch");
            }

            Vector2Int coordinate = SecretMapLvInfo.Int2Vec(triggerPos);
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            DData data = mapInfo.ChapterData;
            int map = data.QueryInt("Map");
            var ens = player.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
            if (ens != null && ens.IsDone)
                return player.CommonError(battleType, "Data_Error");

            var nodeInfo = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, map).GetNode(coordinate);
            int config = ens == null || ens.Config == 0 ? nodeInfo.Config : ens.Config;
            SecretMapConfig mapConfig = SecretMapConfigCategory.Instance.Get(config);
            if (mapConfig == null)
                return player.CommonError(battleType, "Data_Error");

            DData response = new DData();
            int lv = 1;
            SecretMapEventType eventType = (SecretMapEventType)mapConfig.Type;
            if (eventType == SecretMapEventType.Monster)
            {
                lv = mapConfig.LvID;
            }
            else
            {
                if (mapConfig.LvCount < layer)
                    return player.CommonError(battleType, "Data_Error");

                lv = mapConfig.GetLayerLv(layer);
            }

            // 跳战斗
            DData db = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
            if (db == null)
            {
                // 组装OtherParams
                args.SetInt("configId", config);
                args.SetInt("level", lv);
                // 正常战斗
                db = await BattleHelper.QueryBattleAuto(battleType, player, args, BattleCheckKind.Default);
                // Only a record that is present and reports failure returns an error here.
                if (db != null && !db.IsSuccess())
                {
                    // 查询战斗失败
                    return player.CommonError(battleType, db);
                }
                // else db为空
            }

            // 简单校验
            if (db != null && db.QueryBoolean("iswin") != isWin)
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }
            // ----- 走到这里战斗已完成

            // 移除战场
            player.RemoveBattle(battleType);

            // The battle was removed before this branch, so a loss also ends it; a loss changes no
            // node and returns only the bonus export.
            if (isWin)
            {
                int chapter = mapInfo.Chapter;
                if (eventType == SecretMapEventType.Monster)
                {
                    // A monster win grants Fight rewards and starts the node in Default state
                    // through StartNode.
                    SecretMapInfoSystem.RecRewards(mapInfo, chapter, mapConfig, (int)SecretMapRewards.Fight);
                    SecretMapInfoSystem.StartNode(mapInfo, triggerPos, mapConfig, (int)ExploreSolitaryState.Default, false);
                    int chapterId = 55000;
                    int levelId = mapConfig.LvID;
                    // When LvType is positive, GetLevelChapter gives the chapter and, through its
                    // out argument, replaces the level id; otherwise the fixed chapter and LvID
                    // are used.
                    if (mapConfig.LvType > 0)
                        chapterId = SingleComponent<LevelHelper>.Instance.GetLevelChapter(levelId, out levelId);

                    LevelConfig levelConfig = SingleComponent<LevelHelper>.Instance.GetLevel(chapterId, levelId);
                    // Each level detail whose unit race is AbyssTotems adds its Num to the global
                    // record; missing details are skipped.
                    for (int i = 0; i < levelConfig.Detail.Length; i++)
                    {
                        int detailId = levelConfig.Detail[i];
                        LevelDetailConfig detail = SingleComponent<LevelHelper>.Instance.GetDetail(chapterId, detailId);
                        if (detail == null)
                            continue;

                        var race = UnitConfigCategory.Instance.GetUnitRace(detail.UnitID);
                        if (race == UnitRace.AbyssTotems)
                        {
                            player.AddGlobalAttrRecord(GlobalAttrRequire.DestoryAbyssTotems, detail.Num);
                        }
                    }
                }
                else if (eventType == SecretMapEventType.Nest)
                {
                    // 先吃奖励
                    if (mapConfig.LvRewards != null && mapConfig.LvRewards.Count > 0)
                    {
                        // Per-layer rewards are keyed by the layer number as a string. Example:
                        // layer 2 reads the list under "2", and each entry gives num of itemId.
                        var rewardDDatas = mapConfig.LvRewards.QueryDataList(layer.ToString(), false);
                        if (rewardDDatas != null && rewardDDatas.Count > 0)
                        {
                            for (int i = 0; i < rewardDDatas.Count; i++)
                            {
                                var rewardDData = rewardDDatas[i];
                                int itemId = rewardDData.QueryInt("itemId");
                                int num = rewardDData.QueryInt("num");
                                player.GiveBonus(itemId, num, "秘境战斗");
                            }
                        }
                    }
                    else
                    {
                        // Fallback layout is a flat array of id/count pairs. Example: {101, 5,
                        // 102, 1} gives 5 of item 101 and 1 of item 102.
                        int[] rewards = mapConfig.GetLayerRewards(layer);
                        for (int i = 0; i < rewards.Length; i += 2)
                        {
                            int itemId = rewards[i];
                            int num = rewards[i + 1];
                            player.GiveBonus(itemId, num, "秘境战斗");
                        }
                    }

                    // The node is written and then fetched again because ens may have been null
                    // before; its Layer is then stored, which START_BATTLE reads to require the
                    // next layer.
                    SecretMapInfoSystem.AddNodeData(mapInfo, mapInfo.Chapter, map, triggerPos, true, -1);
                    ens = player.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
                    ens.Layer = layer;
                    // Only the last layer adds progress and starts the node. Example: with LvCount
                    // 3, clearing layers 1 and 2 gives only the layer rewards, and layer 3 also
                    // adds FinishValue.
                    if (layer >= mapConfig.LvCount)
                    {
                        // 增加进度
                        SecretMapInfoSystem.AddFinishValue(mapInfo, chapter, mapConfig.FinishValue);
                        // 开启下一个节点
                        SecretMapInfoSystem.StartNode(mapInfo, triggerPos, mapConfig, (int)ExploreSolitaryState.Default, false);
                    }
                }
            }

            // Returns whatever bonus the role has gathered, including for a loss.
            response.Set("bonus", player.Role.ExportBonus());
            return response;
        }
    }

    /// <summary>
    /// 资源类型领取
    /// </summary>
    public class CMD_SECRETMAP_RES_REC : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6130;
        }

        /// <summary>
        /// Claims a resource node. The type must be Res or GoldRes, prerequisites must hold and the
        /// node must be adjacent, with one exception; rewards are granted with the Resource kind
        /// and the node is then recorded through StartNode.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int triggerPos = args.QueryInt("TriggerPos");
            Vector2Int coordinate = SecretMapLvInfo.Int2Vec(triggerPos);
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            DData data = mapInfo.ChapterData;
            int map = data.QueryInt("Map");
            var ens = player.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
            if (ens != null && ens.IsDone)
                return ResponseUtil.CommonError("Data_Error");

            var nodeInfo = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, map).GetNode(coordinate);
            int config = ens == null || ens.Config == 0 ? nodeInfo.Config : ens.Config;
            SecretMapConfig mapConfig = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(config);
            if (mapConfig == null)
                return ResponseUtil.CommonError("Data_Error");

            if (mapConfig.Type != (int)SecretMapEventType.Res && mapConfig.Type != (int)SecretMapEventType.GoldRes)
                return ResponseUtil.CommonError("Data_Error");

            if (!mapConfig.CheckPrePoint(player, mapInfo.Chapter, map))
                return ResponseUtil.CommonError("Data_Error");

            // The path component serves the adjacency test below, which is skipped only when the
            // config type is 5 and the player already stands on the node; every other claim needs
            // a neighbouring cell.
            AStarPathComponent pathComponent = SecretMapHelper.Instance.GetPathComponent(mapInfo.Chapter, map);
            if (pathComponent == null || pathComponent.IsDisposed)
                return ResponseUtil.CommonError("Data_Error");

            // 资源点 可以是自己
            if (!(mapConfig.Type == 5 && mapInfo.Coordinate == coordinate) && !pathComponent.CheckIsNear(mapInfo.Coordinate, coordinate))
                return ResponseUtil.CommonError("Data_Error");

            // 资源点领取
            SecretMapInfoSystem.RecRewards(player.Role.SecretMapInfo, player.Role.SecretMapInfo.Chapter, mapConfig, (int)SecretMapRewards.Resource);
            // 记录领取
            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, mapConfig);
            // Success carries no payload.
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// 宝箱领取
    /// </summary>
    public class CMD_SECRETMAP_ARCHIEVE_REC : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6131;
        }

        /// <summary>
        /// Claims progress boxes. The requested id must exist, be unclaimed and have its threshold
        /// met by FinishValue. With isAll every unclaimed box of the same chapter whose threshold
        /// is met is claimed, the requested one included, since it passes the same filters.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("Id");
            bool isAll = args.QueryBoolean("isAll");
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            int finishValue = mapInfo.FinishValue;
            SecretMapArchieveConfig config = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapArchieveConfig>(id);
            // Example: FinishValue 40 and boxes at thresholds 20, 40 and 60: with isAll the first
            // two are claimed if still open, and the 60 box is skipped.
            if (config == null || SecretMapInfoSystem.IsRecArchieve(mapInfo, id) || finishValue < config.FinishValue)
                return ResponseUtil.CommonError("Data_Error");

            DData archieves = mapInfo.Archieves;
            // A missing record is created here and written back at the end, so the first claim
            // still persists.
            if (archieves == null)
                archieves = new DData();

            if (isAll)
            {
                foreach (var otherConfig in SecretMapArchieveConfigCategory.Instance.Values)
                {
                    if (config.Chapter != otherConfig.Chapter)
                        continue;

                    if (SecretMapInfoSystem.IsRecArchieve(mapInfo, otherConfig.Id))
                        continue;

                    if (finishValue < otherConfig.FinishValue)
                        continue;

                    // 已领取连锁宝箱领取
                    SecretMapInfoSystem.RecRewards(mapInfo, otherConfig.Chapter, otherConfig.Rewards, (int)SecretMapRewards.Archieve);
                    // Claimed boxes are marked by their id string with a value of 1.
                    archieves.SetByte(otherConfig.Id.ToString(), 1);
                }
            }
            else
            {
                SecretMapInfoSystem.RecRewards(mapInfo, config.Chapter, config.Rewards, (int)SecretMapRewards.Archieve);
                archieves.SetByte(config.Id.ToString(), 1);
            }
            // Writing back is needed for the newly created DData case above.
            mapInfo.Archieves = archieves;
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// Opens a case node. After the usual type, prerequisite and adjacency checks, GetCaseSatisfy
    /// must pass; then items are consumed for the case and for each SubPoint config, Resource
    /// rewards are granted and the node is recorded.
    /// </summary>
    public class CMD_SECRETMAP_CASE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6132;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int triggerPos = args.QueryInt("TriggerPos");
            Vector2Int coordinate = SecretMapLvInfo.Int2Vec(triggerPos);
            SecretMapInfo mapInfo = player.Role.SecretMapInfo;
            DData data = mapInfo.ChapterData;
            int map = data.QueryInt("Map");
            var ens = player.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
            if (ens != null && ens.IsDone)
                return ResponseUtil.CommonError("Data_Error");

            var nodeInfo = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, map).GetNode(coordinate);
            int config = ens == null || ens.Config == 0 ? nodeInfo.Config : ens.Config;
            SecretMapConfig mapConfig = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(config);
            if (mapConfig == null || mapConfig.Type != (int)SecretMapEventType.Case)
                return ResponseUtil.CommonError("Data_Error");

            if (!mapConfig.CheckPrePoint(player, mapInfo.Chapter, map))
                return ResponseUtil.CommonError("Data_Error");

            AStarPathComponent pathComponent = SecretMapHelper.Instance.GetPathComponent(mapInfo.Chapter, map);
            if (pathComponent == null || pathComponent.IsDisposed)
                return ResponseUtil.CommonError("Data_Error");

            if (!pathComponent.CheckIsNear(mapInfo.Coordinate, coordinate))
                return ResponseUtil.CommonError("Data_Error");

            // The error code returned is the config's own NeedTip.
            if (!mapConfig.GetCaseSatisfy(player))
                return ResponseUtil.CommonError(mapConfig.NeedTip);

            // 扣除道具
            CostCaseItems(player, mapConfig);
            // SubPoint may be null; sub ids without a config are skipped.
            if (mapConfig.SubPoint != null)
            {
                for (int i = 0; i < mapConfig.SubPoint.Length; i++)
                {
                    int subId = mapConfig.SubPoint[i];
                    SecretMapConfig subConfig = SecretMapConfigCategory.Instance.Get(subId);
                    if (subConfig != null)
                    {
                        CostCaseItems(player, subConfig);
                    }
                }
            }
            // 领取奖励
            SecretMapInfoSystem.RecRewards(player.Role.SecretMapInfo, player.Role.SecretMapInfo.Chapter, mapConfig, (int)SecretMapRewards.Resource);
            // 记录领取
            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, mapConfig);

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Consumes items by case subtype. Mat takes one of each listed item the player holds.
        /// MultiMat reads id/count pairs and takes a count only if the player holds at least that
        /// many; an unpaired last id is ignored. Example: {201, 3, 202} takes 3 of item 201 if held
        /// and ignores 202. Other subtypes take nothing.
        /// </summary>
        private void CostCaseItems(Player player, SecretMapConfig config)
        {
            SecretMapCaseType subType = (SecretMapCaseType)config.SubType;
            switch (subType)
            {
                // 一把钥匙开一个锁
                case SecretMapCaseType.Mat:
                    for (int i = 0; i < config.NeedItems.Length; i++)
                    {
                        int itemId = config.NeedItems[i];
                        long num = player.GetItemNum(itemId);
                        if (num >= 1)
                        {
                            player.CostItem(itemId, 1, "秘境战斗", true);
                        }
                    }
                    break;
                // 一个多过宝箱
                case SecretMapCaseType.MultiMat:
                    for (int i = 0; i < config.NeedItems.Length; i += 2)
                    {
                        if (i == config.NeedItems.Length - 1)
                        {
                            break;
                        }
                        int itemId = config.NeedItems[i];
                        int num = config.NeedItems[i + 1];
                        long realNum = player.GetItemNum(itemId);
                        if (realNum >= num)
                        {
                            player.CostItem(itemId, num, "秘境战斗", true);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 事件类型 移动
    /// </summary>
    public class CMD_SECRETMAP_EVENT_MOVE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6133;
        }

        /// <summary>
        /// Handles a Move event by passing the request to DoSecretMapCheck with the Move type; the
        /// callback moves the player to TriggerPos using the config it is handed and returns that
        /// result.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var mapInfo = player.Role.SecretMapInfo;
            return SecretMapInfoSystem.DoSecretMapCheck(mapInfo, args, SecretMapEventType.Move, (ens, component, config) =>
            {
                int triggerPos = args.QueryInt("TriggerPos");
                return SecretMapInfoSystem.DoSecretMapMove(mapInfo, triggerPos, config);
            });
        }
    }

    /// <summary>
    /// 事件类型 选项
    /// </summary>
    public class CMD_SECRETMAP_OPTION : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6134;
        }

        /// <summary>
        /// Handles an Option event. The chosen index is right only when it equals config.NeedCount:
        /// a right choice grants Resource rewards, records the node and returns the bonus; a wrong
        /// one records the node with state -1 and an end time 600 after now, and returns isFail.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var mapInfo = player.Role.SecretMapInfo;
            return SecretMapInfoSystem.DoSecretMapCheck(mapInfo, args, SecretMapEventType.Option, (ens, component, config) =>
            {
                int triggerPos = args.QueryInt("TriggerPos");
                int index = args.QueryInt("index");
                if (config.NeedCount != index)
                {
                    // Example: NeedCount 2 and index 1 takes this branch; index 2 gets the
                    // rewards.
                    SecretMapInfoSystem.StartRecord(mapInfo, triggerPos, config, -1, DateMgr.Game.Now + 600);
                    if (index > 0 && config.SubPoint.Length >= index)
                    {
                        int subId = config.SubPoint[index - 1];
                        config = SecretMapConfigCategory.Instance.Get(subId);
                    }
                    return new DData("isFail", true);
                }
                SecretMapInfoSystem.RecRewards(player.Role.SecretMapInfo, player.Role.SecretMapInfo.Chapter, config, (int)SecretMapRewards.Resource);
                SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
                DData response = new DData();
                DData bonus = player.Role.ExportBonus();
                response.Add("bonus", bonus);
                return response;
            });
        }
    }
}
