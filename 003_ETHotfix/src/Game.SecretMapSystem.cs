/*
 * Tracks one player's progress through secret-map chapters by laying runtime node records from the
 * domain's SecretMapNodeContainer over the static layout that SecretMapHelper returns for each
 * chapter and map. A record whose Config is nonzero overrides the layout's config at that
 * coordinate; otherwise the layout value applies. Interaction requests go through
 * DoSecretMapCheck, which validates and then hands off to a callback. Moves go through
 * DoSecretMapMoveByConfig, DoSecretMapMove, MoveNode and StartNode, and the private StartNode
 * changes the record itself. Progress goes through RecRewards, AddFinishValue, TryUnlockMap and
 * IsUnlock, and is kept in per-chapter DData.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// Extension methods only; all state lives in SecretMapInfo, its chapter DData and the node
    /// records held by the domain.
    /// </summary>
    public static class SecretMapInfoSystem
    {
        // 初始化节点
        public static void InitMap(this SecretMapInfo self, int chapter, int map, int pos)
        {
            // With no layout for this chapter and map, the method returns and no records are
            // built.
            var mapInfo = SecretMapHelper.Instance.GetMapInfo(chapter, map);
            if (mapInfo == null)
            {
                return;
            }

            // Scans Nodes in dictionary order and keeps the first node whose Type is 2, packed
            // into an int by Node().
            if (pos == 0) // 读出生位置
            {
                foreach (var node in mapInfo.Nodes)
                {
                    var nodeInfo = node.Value;
                    if (nodeInfo.Type == 2)
                    {
                        pos = nodeInfo.Node();
                        break;
                    }
                }
            }

            // Still zero means the layout has no type-2 node, so nothing is built.
            if (pos == 0)
            {
                Log.Error($"[{chapter}-{map}] 不存在出生点！");
                return;
            }

            // A position of -1 skips this guard. For any other position, an existing record there
            // means the map was already set up, so the sub-node pass below does not run again.
            if (pos != -1)
            {
                var ens = self.Domain.SecretMapNodeContainer.GetNode(chapter, map, pos);
                if (ens != null)
                {
                    return;
                }
            }

            var path = SecretMapHelper.Instance.GetPathComponent(chapter, map);
            if (path == null || path.IsDisposed)
            {
                return;
            }

            // One dictionary is reused for every event and cleared before each GetNearDict, so
            // neighbours from one event never leak into the next.
            var dict = new Dictionary<Vector2Int, bool>();
            foreach (var node in mapInfo.Nodes)
            {
                var nodeInfo = node.Value;
                var vec = nodeInfo.Coordinate();
                // Only Event nodes whose config exists and has at least one SubPoint take part;
                // every other node type is skipped.
                if (nodeInfo.Type == (int)SecretMapNodeType.Event)
                {
                    var config = SecretMapConfigCategory.Instance.Get(nodeInfo.Config);
                    if (config == null || config.SubPoint.Length == 0)
                    {
                        continue;
                    }

                    var t = (SecretMapEventType)config.Type;
                    switch (t)
                    {
                        case SecretMapEventType.Special:
                            if (config.SubType == (int)SecretMapSpecialType.PortalAround)
                            {
                                // This looks up the runtime record at the portal's own cell.
                                // Config 20 is the value MoveNode writes on a cell it vacates. In
                                // that case the neighbours that still carry SubPoint[0] are reset
                                // to Config 0 with no prefab, instead of being created.
                                var endNode = self.Domain.SecretMapNodeContainer.GetNode(chapter, map, SecretMapLvInfo.Vec2Int(vec));
                                if (endNode != null && endNode.Config == 20)
                                {
                                    if (config.SubAround <= 0 || config.SubPoint.Length == 0)
                                    {
                                        break;
                                    }

                                    var nearDict = new Dictionary<Vector2Int, bool>();
                                    path.GetNearDict(vec, nearDict, config.SubAround);
                                    foreach (var key in nearDict.Keys)
                                    {
                                        if (key == vec)
                                        {
                                            continue;
                                        }

                                        var checkNode = self.Domain.SecretMapNodeContainer.GetNode(chapter, map, SecretMapLvInfo.Vec2Int(key));
                                        if (checkNode != null && checkNode.Config == config.SubPoint[0])
                                        {
                                            checkNode.Config = 0; // 大荒秘境 周围的传送点做为传送的另一端 清理原有传送节点数据
                                            checkNode.SetPrefab(string.Empty);
                                        }
                                    }

                                    break;
                                }

                                if (config.SubAround <= 0)
                                {
                                    break;
                                }

                                // Each cell within SubAround of the event, except its centre, that
                                // AddSubNodeData accepts gets SubPoint[0] as its config. For
                                // example, SubAround 1 around (4,4) offers the cells GetNearDict
                                // returns around it, minus (4,4) itself.
                                dict.Clear();
                                path.GetNearDict(vec, dict, config.SubAround);
                                foreach (var key in dict.Keys)
                                {
                                    if (key == vec)
                                    {
                                        continue;
                                    }

                                    var addSubNode = self.AddSubNodeData(chapter, map, SecretMapLvInfo.Vec2Int(key));
                                    if (addSubNode != null)
                                    {
                                        addSubNode.Config = config.SubPoint[0];
                                    }
                                }

                                break;
                            }

                            break;
                        // Both StartRecord calls pass trigger position 0. They act on the config's
                        // group when one exists, and otherwise on position 0. The target config's
                        // nodes get layer 1 and this config's nodes get layer 0.
                        case SecretMapEventType.Toggle:
                            if (config.SubType == 1 && config.SubPoint.Length != 0)
                            {
                                var toConfig = SecretMapConfigCategory.Instance.Get(config.SubPoint[0]);
                                if (toConfig != null)
                                {
                                    self.StartRecord(0, toConfig, 1, 0);
                                }

                                self.StartRecord(0, config, 0, 0);
                            }

                            break;
                    }
                }
            }
        }

        // 检测可交互的固定事件点
        public static DData DoSecretMapCheck(this SecretMapInfo mapInfo, DData args, SecretMapEventType eventType, Func<SecretMapNodeEns, AStarPathComponent, SecretMapConfig, DData> func)
        {
            // TriggerPos arrives as a packed int. Int2Vec turns it into the grid coordinate that
            // the layout and path lookups use.
            var role = mapInfo.Domain.Player;
            var triggerPos = args.QueryInt("TriggerPos");
            var pos = SecretMapLvInfo.Int2Vec(triggerPos);
            var map = mapInfo.ChapterData.QueryInt("Map");
            var node = role.Role.SecretMapNodeContainer.GetNode(mapInfo.Chapter, map, triggerPos);
            // A node already marked done cannot be triggered again.
            if (node != null && node.IsDone)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // 判断请求的节点是否存在
            var mapData = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, map);
            var nodeData = mapData.GetNode(pos);
            // The node must exist either in the static layout or as a runtime record with a
            // nonzero config.
            if (nodeData == null && (node == null || node.Config == 0))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // A nonzero runtime config wins. Otherwise the layout config is used; the check above
            // guarantees nodeData is non-null here.
            var config = (node == null || node.Config == 0) ? nodeData.Config : node.Config;
            var secretMapConfig = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(config);
            // The resolved config's Type must equal the event type the caller asked for, so one
            // request cannot fire a different kind of event.
            if (secretMapConfig == null || secretMapConfig.Type != (int)eventType) // 非固定事件不处理
            {
                return ResponseUtil.CommonError("Data_Error");
            }
			
            // 检测前置节点
            if (!secretMapConfig.CheckPrePoint(role, mapInfo.Chapter, map))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // 距离判断
            var path = SecretMapHelper.Instance.GetPathComponent(mapInfo.Chapter, map);
            if (path == null || path.IsDisposed)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Distance is measured from the player's current Coordinate to the trigger cell.
            if (!path.CheckIsNear(mapInfo.Coordinate, pos)) // 必须在英雄附近的五格
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The callback can receive a null node when the cell only exists in the layout. Every
            // failure above returns the same Data_Error code.
            return func.Invoke(node, path, secretMapConfig);
        }

        // 开始移动
        public static DData DoSecretMapMoveByConfig(this SecretMapInfo mapInfo, SecretMapConfig config)
        {
            // The SubPoint candidates are tried in order. Each must be a Move config with at least
            // two FromPoints, or the whole call fails.
            if (config.SubPoint.Length == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var triggerPos = 0;
            SecretMapConfig subConfig = null;
            for (var i = 0; i < config.SubPoint.Length; i++)
            {
                var id = config.SubPoint[i];
                subConfig = SecretMapConfigCategory.Instance.Get(id);
                if (subConfig == null || subConfig.Type != (int) SecretMapEventType.Move || subConfig.FromPoints.Length < 2)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }

                var fromPoint = new Vector2Int(subConfig.FromPoints[0], subConfig.FromPoints[1]);
                var nodeInfo = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, mapInfo.Map).GetNode(fromPoint);
                triggerPos = SecretMapLvInfo.Vec2Int(fromPoint);

                var node = mapInfo.Domain.SecretMapNodeContainer.GetNode(mapInfo.Chapter, mapInfo.Map, triggerPos);
                var nodeId = (node == null || node.Config == 0) ? nodeInfo.Config : node.Config;
                var nodeConfig = SecretMapConfigCategory.Instance.Get(nodeId);
                // The first candidate whose from-cell resolves to a config other than 20 is
                // chosen. A missing config or id 20 moves on to the next candidate. Example:
                // SubPoint [a, b], where a's from-cell already holds 20 from an earlier move, so b
                // is used.
                if (nodeConfig != null && nodeConfig.Id != 20)
                {
                    // 目标不是开关
                    break;
                }

                // Reaching the last candidate without a usable one ends with
                // SecretMap_Toggle_Moved rather than Data_Error.
                if (i == config.SubPoint.Length - 1) // 已经是最后一个了 没有剩余可用选择
                {
                    return ResponseUtil.CommonError("SecretMap_Toggle_Moved");
                }
            }

            // triggerPos here is the chosen candidate's from-cell, and subConfig is that
            // candidate.
            return DoSecretMapMove(mapInfo, triggerPos, subConfig);
        }

        // 开始移动
        public static DData DoSecretMapMove(this SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            var path = SecretMapLvInfo.Int2Vec(triggerPos);

            // None moves the node at FromPoints to ToPoints and saves it there. Self moves the
            // node at FromPoints toward the player's Pos without saving a destination. Teleport
            // moves the player to ToPoints.
            var move = (SecretMapMoveType)config.SubType;
            // For a SubType not listed below, from stays at (0,0). StartNode on triggerPos then
            // runs unless triggerPos itself decodes to (0,0).
            var from = Vector2Int.zero;
            switch (move)
            {
                case SecretMapMoveType.None:
                {
                    if (config.FromPoints.Length < 2 || config.ToPoints.Length < 2)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }

                    from = new Vector2Int(config.FromPoints[0], config.FromPoints[1]);
                    var to = new Vector2Int(config.ToPoints[0], config.ToPoints[1]);
                    // saveTo is true, so the destination cell receives a record carrying the moved
                    // config and prefab.
                    MoveNode(mapInfo, mapInfo.Map, SecretMapLvInfo.Vec2Int(from), SecretMapLvInfo.Vec2Int(to), true, config);
                    break;
                }
                case SecretMapMoveType.Self:
                {
                    if (config.FromPoints.Length < 2)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }

                    from = new Vector2Int(config.FromPoints[0], config.FromPoints[1]);
                    // 移动自身
                    MoveNode(mapInfo, mapInfo.Map, SecretMapLvInfo.Vec2Int(from), mapInfo.Pos, false, config);
                    break;
                }
                case SecretMapMoveType.Teleport:
                {
                    if (config.ToPoints.Length < 2)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }

                    // Setting from to the trigger cell makes the later path != from test false, so
                    // a teleport never advances the trigger node.
                    from = path;
                    var to = new Vector2Int(config.ToPoints[0], config.ToPoints[1]);
                    mapInfo.Pos = SecretMapLvInfo.Vec2Int(to);
                    // isMove true means a new record is created without a state. An existing
                    // unfinished record in state 6 or above drops to 0, which makes IsPass true
                    // for the landing cell.
                    mapInfo.AddNodeData(mapInfo.Chapter, mapInfo.Map, mapInfo.Pos, true);
                    break;
                }
            }

            // 移动不是开关方向时 会触发原来节点
            if (path != from)
            {
                // 和原地不同 移动应该处理原来的而非当前
                mapInfo.StartNode(triggerPos, config);
            }

            // After a None or Self move, the trigger cell is advanced through StartNode when it
            // differs from the from-cell. Example: a switch at (3,4) moving a block at (5,5)
            // advances the switch itself.
            return ResponseUtil.Success;
        }

        // 解锁大荒秘境
        public static void TryUnlockMap(this SecretMapInfo self)
        {
            if (!self.Domain.IsUnlock(UnlockKind.SecretMap))
            {
                return;
            }

            // pass counts the chapters that have data entries. A null Datas counts as 0, so
            // chapter 1 is checked.
            var pass = self.Datas?.Count ?? 0;
            // Example: Datas holds 3 chapters, so chapter 4 is checked. If its flag is already
            // set, nothing changes.
            if (self.CheckUnlockChapterFlag(pass + 1)) // 检测下一章是否已解锁
            {
                return;
            }

            // Chapter numbers stop at 15, so with 14 or more entries no new flag is set.
            if (pass >= 14) // 已到最后一章
            {
                return;
            }

            // The flag is stored only when IsUnlock's level and progress rules pass for that
            // chapter.
            if (self.IsUnlock(pass + 1))
            {
                self.SetUnlockChapterFlag(pass + 1);
            }
        }

        //中途奖励
        public static void RecRewards(this SecretMapInfo self, int chapter, SecretMapConfig config, int type = 0)
        {
            // type 1, 2 and 3 add one to the chapter's bNum, eNum or box counters. These counters
            // are later reported by AddFinishValue. If the chapter has no data, the counters are
            // skipped but rewards are still granted.
            var chapterData = self.GetChapter(chapter);
            if (chapterData != null)
            {
                switch (type)
                {
                    case 1://buff
                        chapterData.AddInt("bNum", 1);
                        break;
                    case 2://奇遇
                        chapterData.AddInt("eNum", 1);
                        break;
                    case 3://宝箱
                        chapterData.AddInt("box", 1);
                        break;
                    default:
                        break;
                }
            }
            
            self.RecRewards(chapter, config.Rewards, config.FinishValue);
        }

        //中途奖励
        public static void RecRewards(this SecretMapInfo self, int chapter, int[] array, int finishValue)
        {
            var role = self.Domain;
            // The array is read as consecutive pairs, passing each pair's first and second values
            // to GiveBonus.
            for (var i = 0; i < array.Length; i += 2)
            {
                role.GiveBonus(array[i], array[i + 1], "秘境战斗", 0, 0L);
            }

            self.AddFinishValue(chapter, finishValue);
        }

        // 增加进度值
        public static void AddFinishValue(this SecretMapInfo self, int chapter, int value)
        {
            // Zero progress, or a chapter with no data, returns before any write, any pass record
            // and the unlock check.
            if (value == 0 || !self.ExistChapterData(chapter))
            {
                return;
            }

            var chapterData = self.GetChapter(chapter);
            var totalValue = chapterData.QueryInt("FinishValue");
            // Progress is added only while the stored total is below 100, and the addition is not
            // clamped. Example: 95 + 10 stores 105.
            if (totalValue < 100)
            {
                chapterData.AddInt("FinishValue", value);
                self.Datas = self.Datas; // 标记变更
                self.Domain.RefreshTaskProg(TaskPoolConfig.TotalSecretMapValue);
                // The log receives the totals before and after the addition, along with the three
                // counters that RecRewards maintains.
                TA.LogSecretMapValue(self.Domain.Player, chapter, totalValue, totalValue + value, 
                    chapterData.QueryInt("bNum"), 
                    chapterData.QueryInt("eNum"), 
                    chapterData.QueryInt("box"));
            }

            // This tests the unstored sum too. Example: total 100 and value 5 adds nothing, yet
            // PassSecretMap is recorded again on each such call.
            if (totalValue + value >= 100)
            {
                // 通关大荒秘境
                self.Domain.Player.AddGlobalAttrRecord(GlobalAttrRequire.PassSecretMap, 1);
            }

            // 判断是否解锁下个关卡
            self.TryUnlockMap();
        }

        // 开始解密
        public static void StartNode(this SecretMapInfo self, int triggerPos, SecretMapConfig config, int state = 0, bool isLocal = false)
        {
            // The map number comes from the current chapter data, not from a parameter, so this
            // always acts on the player's current map.
            var map = self.ChapterData.QueryInt("Map");
            // When the config id belongs to a group, every cell in the group is advanced and
            // triggerPos is ignored.
            var group = SecretMapHelper.Instance.GetGroup(self.Chapter, map, config.Id);
            if (group != null)
            {
                for (var i = 0; i < group.Count; i++)
                {
                    self.StartNodeEx(map, group[i], config, state, isLocal);
                }
            }
            else
            {
                self.StartNodeEx(map, triggerPos, config, state, isLocal);
            }

            // The recursive call passes isLocal true. That call therefore stores LocalId as a
            // config on the player's own cell, and it cannot branch here again.
            if (!isLocal && config.LocalId > 0) // 以当前为触发点要构建另外的节点配置
            {
                var pos = self.Pos;
                // A config with both NextId and LocalId cannot target the player's own cell. The
                // error returns after the trigger cell has already been advanced, so that first
                // step stays applied.
                if (config.NextId > 0 && triggerPos == self.Pos) // 原地多变 则需要清除下次配置
                {
                    Log.Error($"秘境[{triggerPos}]配置了错误的原地配置[{config.Id}]： {config.NextId}  {config.LocalId}");
                    return;
                }

                var localConfig = SecretMapConfigCategory.Instance.Get(config.LocalId);
                var ens = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, pos);
                // SetState ignores done records, so the record is reopened before the local config
                // is applied to it.
                if (ens != null && ens.IsDone)
                {
                    ens.SetDone(false);
                }

                StartNode(self, pos, localConfig, state, true);
            }
        }

        /// <summary>
        /// AddNodeData runs first so that GetNode below always finds a record; a newly created one
        /// starts in state 6.
        /// </summary>
        private static void StartNodeEx(this SecretMapInfo self, int map, int triggerPos, SecretMapConfig config, int state = 0, bool isLocal = false)
        {
            self.AddNodeData(self.Chapter, map, triggerPos);
            StartNode(self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, triggerPos), config, state, triggerPos, isLocal);
        }

        private static void StartNode(SecretMapNodeEns ens, SecretMapConfig config, int state, int triggerPos, bool isLocal = false)
        {
            // States 1 and 2 only change the record's state. Any other value fully advances the
            // node to its next config.
            if (state != 1 && state != 2)
            {
                // With KeepPrefab, the prefab comes from the config. Failing that, an existing
                // prefab is kept. Failing that, the layout's prefab for the cell is copied.
                if (config.KeepPrefab)
                {
                    if (!string.IsNullOrEmpty(config.Prefab))
                    {
                        SetPrefab(ens, config.Prefab);
                    }
                    else if (string.IsNullOrEmpty(ens.Prefab))
                    {
                        // 保存先前的预制体做为最终状态
                        var nodeInfo = SecretMapHelper.Instance.GetMapInfo(ens.Chapter, ens.Map).GetNode(SecretMapLvInfo.Int2Vec(triggerPos));
                        var prefab = nodeInfo?.GetPrefab();
                        if (!string.IsNullOrEmpty(prefab))
                        {
                            SetPrefab(ens, prefab);
                        }
                        else
                        {
                            Log.Error($"{triggerPos}-{config.Id} 配置了空的保存预制对象，请检查！");
                        }
                    }
                }
                else
                {
                    SetPrefab(ens, string.Empty);
                }

                // Local advances write the config's own id. Otherwise the node chains to NextId,
                // and a config with no NextId finishes the node.
                if (isLocal)
                {
                    ens.Config = config.Id;
                }
                else if (config.NextId > 0)
                {
                    ens.Config = config.NextId;
                }
                else
                {
                    ens.SetDone(true);
                }

                // A finished node with no prefab also loses its effect.
                if (ens.IsDone && string.IsNullOrEmpty(ens.Prefab))
                {
                    ens.SetEffect(null);
                }

                // Once SetDone(true) has run above, this reset does nothing, because SetState
                // returns early for done records.
                if (ens.State == 1 || ens.State == 2)
                {
                    ens.SetState(0);
                }

                // A pending cool time is dropped by removing its ct key from the record.
                if (ens.CoolTime > 0)
                {
                    ens.Remove("ct");
                }
            }
            else
            {
                ens.SetState(state);
            }
        }

        /// <summary>
        /// Groups are resolved the same way as in StartNode: each grouped cell is recorded, or only
        /// triggerPos when the config has no group.
        /// </summary>
        public static void StartRecord(this SecretMapInfo self, int triggerPos, SecretMapConfig config, int layer, int time = 0)
        {
            var map = self.ChapterData.QueryInt("Map");
            var group = SecretMapHelper.Instance.GetGroup(self.Chapter, map, config.Id);
            if (group != null)
            {
                for (var i = 0; i < group.Count; i++)
                {
                    self.StartRecordEx(map, group[i], layer, time);
                }
            }
            else
            {
                self.StartRecordEx(map, triggerPos, layer, time);
            }
        }

        private static void StartRecordEx(this SecretMapInfo self, int map, int triggerPos, int layer, int time)
        {
            self.AddNodeData(self.Chapter, map, triggerPos);
            var ens = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, triggerPos);
            // A negative layer leaves the stored layer unchanged.
            if (layer >= 0)
            {
                ens.Layer = layer;
            }

            // Cool time is written only to unfinished records; a finished record keeps its value.
            if (!ens.IsDone)
            {
                ens.CoolTime = time;
            }
        }

        // 移动节点
        public static void MoveNode(this SecretMapInfo self, int map, int fromPos, int toPos, bool saveTo, SecretMapConfig moveConfig = null)
        {
            // A move whose source and destination are the same cell does not rewrite the source as
            // a vacated cell.
            var isSelfMove = fromPos == toPos; // 移动自身
            var path = SecretMapHelper.Instance.GetPathComponent(self.Chapter, map);
            var fromPoint = SecretMapLvInfo.Int2Vec(fromPos);
            var toPoint = SecretMapLvInfo.Int2Vec(toPos);
            var nodeEns = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, fromPos);

            var mapData = SecretMapHelper.Instance.GetMapInfo(self.Chapter, map);
            var nodeInfo = mapData.GetNode(fromPoint);
            // A nonzero runtime config wins, then the layout config. A cell in neither gives 0,
            // which has no config and ends the call.
            var nodeId = (nodeEns == null || nodeEns.Config == 0) ? nodeInfo?.Config ?? 0 : nodeEns.Config;
            var nodeConfig = SecretMapConfigCategory.Instance.Get(nodeId);
            if (nodeConfig == null)
            {
                Log.Error($"尝试变化非事件坐标：{fromPos} -> {toPos}");
                return;
            }

            //周围有配置图片则消除
            if (nodeConfig.SubAround > 0 && nodeConfig.SubPoint.Length != 0)
            {
                var nearDict = new Dictionary<Vector2Int, bool>();
                path.GetNearDict(fromPoint, nearDict, nodeConfig.SubAround);
                foreach (var key in nearDict.Keys)
                {
                    if (key == fromPoint)
                    {
                        continue;
                    }

                    var checkNode = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, SecretMapLvInfo.Vec2Int(key));
                    if (checkNode != null && checkNode.Config == nodeConfig.SubPoint[0])
                    {
                        checkNode.Config = 0;
                        checkNode.SetPrefab(string.Empty);
                    }
                }
            }

            // The prefab is read before StartNode and the clear below run, so the destination can
            // inherit it.
            var prefab = nodeEns?.Prefab;
            if (!isSelfMove)
            {
                // The source is advanced through the public StartNode, so group and LocalId
                // handling apply. The record is then fetched again because StartNodeEx may have
                // created it.
                self.StartNode(fromPos, nodeConfig);

                nodeEns = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, fromPos);
                // Config 20 is the value that InitMap, DoSecretMapMoveByConfig and AddSubNodeData
                // test for when spotting a vacated cell.
                nodeEns.Config = 20; // 刷新类型为路径
                nodeEns.SetPrefab(string.Empty);
            }

            if (saveTo)
            {
                // By default the destination keeps the moved node's config. A self move takes
                // moveConfig itself, and other moves take moveConfig.SubPoint[0] when it has one.
                var saveConfig = nodeConfig;
                if (!(moveConfig is null))
                {
                    if (isSelfMove)
                    {
                        nodeId = moveConfig.Id;
                        saveConfig = moveConfig;
                    }
                    else if(moveConfig.SubPoint.Length != 0)
                    {
                        nodeId = moveConfig.SubPoint[0];
                        saveConfig = SecretMapConfigCategory.Instance.Get(nodeId);
                    }
                }

                // This is read before AddNodeData, which gives a new record state 6 and would
                // otherwise hide whether the cell had been passed.
                var isPass = self.IsPassNode(toPos); // 不为空则代表经过
                self.AddNodeData(self.Chapter, map, toPos);
                var toEns = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, map, toPos);
                toEns.Config = nodeId;
                //新配置的prefab为空则使用之前的prefab
                if (!string.IsNullOrEmpty(saveConfig.Prefab))
                {
                    toEns.SetPrefab(saveConfig.Prefab);
                }
                else if (saveConfig.Id == 20)
                {
                    toEns.SetPrefab(string.Empty);
                }
                else if (!string.IsNullOrEmpty(prefab))
                {
                    toEns.SetPrefab(prefab);
                }
                else
                {
                    toEns.SetPrefab(nodeInfo?.GetPrefab());
                }

                // A destination that had not been passed is put in state 6. SetDone(false) then
                // reopens it even if it was finished before.
                if (!isPass)
                {
                    toEns.SetState(6);
                }

                toEns.SetDone(false);

                // Sub-cells are laid around the destination using the moved node's SubAround and
                // SubPoint. Each accepted cell is reopened and stripped of its prefab.
                if (nodeConfig.SubAround > 0 && nodeConfig.SubPoint.Length != 0)
                {
                    var nearDict = new Dictionary<Vector2Int, bool>();
                    path.GetNearDict(toPoint, nearDict, nodeConfig.SubAround);
                    foreach (var key in nearDict.Keys)
                    {
                        if (key == toPoint) // 触发的自身点
                        {
                            continue;
                        }

                        var addSubNode = self.AddSubNodeData(self.Chapter, map, SecretMapLvInfo.Vec2Int(key));
                        if (addSubNode != null)
                        {
                            addSubNode.Config = nodeConfig.SubPoint[0];
                            if (addSubNode.IsDone)
                            {
                                addSubNode.SetDone(false);
                            }

                            if (!string.IsNullOrEmpty(addSubNode.Prefab))
                            {
                                addSubNode.SetPrefab(string.Empty);
                            }
                        }
                    }
                }
            }
        }

        // 刷新状态接口
        public static void RefreshNodeState(this SecretMapAssignEns self, int state)
        {
            // The record is looked up by this assignment's chapter, map and node. Nothing happens
            // when the record or config is missing.
            var node = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, self.Map, self.Node);
            if (node != null)
            {
                var nodeConfig = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(self.Config);
                if (nodeConfig != null)
                {
                    // A state of 1 or 2 only updates the record's state. Any other value fully
                    // advances the node, as StartNode does.
                    StartNode(node, nodeConfig, state, self.Node);
                }
            }
        }

        // 清除已解锁单位
        public static void ClearAssignList(this SecretMapAssignEns self)
        {
            // The config's SubType decides whether the listed ids are released as artifacts or as
            // units. Other subtypes release nothing.
            var config = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(self.Config);
            if (config.SubType == (int)SecretMapAssignType.Artifact)
            {
                self.Domain.AssignArtifacts(self.List, false);
            }else if (config.SubType == (int)SecretMapAssignType.Unit)
            {
                self.Domain.AssignUnits(self.List, false);
            }
        }

        public static bool ExistChapterData(this SecretMapInfo self, int chapter)
        {
            // A chapter counts as existing only when its DData holds at least one entry.
            return self.GetChapter(chapter).Count > 0;
        }

        /// <summary>
        /// Returns true only when a record was created. New records take state when it is
        /// non-negative; otherwise they take 6, unless isMove leaves the state unset.
        /// </summary>
        public static bool AddNodeData(this SecretMapInfo self, int chapter, int map, int node, bool isMove = false, int state = -1)
        {
            var ens = self.Domain.SecretMapNodeContainer.GetNode(chapter, map, node);
            var isNew = ens == null;
            if (ens == null)
            {
                var iid = SecretMapNodeEns.GetIID(chapter, map, node);
                ens = self.Domain.SecretMapNodeContainer.New(RadixHelper.UID(iid), new DData()) as SecretMapNodeEns;
                if (state >= 0)
                {
                    ens.SetState(state);
                }
                else if (!isMove)
                {
                    ens.SetState(6);
                }
            }
            else
            {
                // Existing records change only while unfinished and in state 6 or above. isMove
                // drops them to 0; otherwise a non-negative state is written. Example: a record in
                // state 6 reached by a teleport becomes 0.
                if (ens.State >= 6 && !ens.IsDone)
                {
                    if (isMove)
                    {
                        ens.SetState(0);
                    }
                    else
                    {
                        if (state >= 0)
                        {
                            ens.SetState(state);
                        }
                    }
                }
            }
            // 需要新建节点
            return isNew;
        }

        public static void SetState(this SecretMapNodeEns ens, int state)
        {
            // Finished records keep whatever state they had.
            if (ens.IsDone)
            {
                return;
            }
            if (ens.State != state)
            {
                ens.State = state;
                // State 0 is kept by removing the st key rather than storing a value.
                if (ens.State == 0)
                {
                    ens.Remove("st");
                }
            }
        }

        public static void SetPrefab(this SecretMapNodeEns ens, string prefab)
        {
            if (ens.Prefab != prefab)
            {
                ens.Prefab = prefab;
                // An empty or null prefab removes the pf key rather than storing an empty value.
                if (string.IsNullOrEmpty(ens.Prefab))
                {
                    ens.Remove("pf");
                }
            }
        }

        // 批量消除事件点
        public static SecretMapNodeEns AddSubNodeData(this SecretMapInfo self, int chapter, int map, int node)
        {
            // Returns the record that may receive a sub-point config, or null when the cell must
            // be left alone. Callers skip null results.
            var mapData = SecretMapHelper.Instance.GetMapInfo(chapter, map);
            var nodeInfo = mapData.GetNode(SecretMapLvInfo.Int2Vec(node));
            if (nodeInfo == null)
            {
                return null;
            }

            var ens = self.Domain.SecretMapNodeContainer.GetNode(chapter, map, node);
            // On cells whose layout Type is not 0, only an existing record can be returned. That
            // record must hold config 20, or be finished with a config that is missing or not an
            // obstacle. Every other case returns null.
            if (nodeInfo.Type != 0)
            {
                if (ens != null)
                {
                    if (ens.Config == 20)
                    {
                        return ens; // 活动路径 不能刷新
                    }

                    if (ens.IsDone)
                    {
                        var config = ens.Config == 0 ? nodeInfo.Config : ens.Config;
                        var nodeConfig = SecretMapConfigCategory.Instance.Get(config);
                        if (nodeConfig == null || !nodeConfig.IsObstacle)
                        {
                            return ens;
                        }
                    }
                }

                return null;
            }
            
            // Cells of layout Type 0 always yield a record, created in state 6 when none exists
            // yet.
            if (ens == null)
            {
                var iid = SecretMapNodeEns.GetIID(chapter, map, node);
                ens = self.Domain.SecretMapNodeContainer.New(RadixHelper.UID(iid), new DData()) as SecretMapNodeEns;
                ens.SetState(6);
            }
            
            return ens;
        }

        //获取通关进度
        public static int GetFinishValue(this SecretMapInfo self, int chapter)
        {
            return self.GetChapter(chapter).QueryInt("FinishValue");
        }

        public static List<int> GetBuffList(this SecretMapInfo self, int chapter)
        {
            return self.GetChapter(chapter).QueryIntList("BuffList");
        }

        public static void SaveBuffList(this SecretMapInfo self, int chapter, List<int> list)
        {
            self.GetChapter(chapter).Set("BuffList", list);
            self.Datas = self.Datas;
        }

        public static List<long> GetHeroList(this SecretMapInfo self, int chapter)
        {
            return self.GetChapter(chapter).QueryLongList("HeroList");
        }

        public static void SaveHeroList(this SecretMapInfo self, int chapter, List<long> list)
        {
            self.GetChapter(chapter).Set("HeroList", list);
            self.Datas = self.Datas;
        }

        public static void ClearHeroList(this SecretMapInfo self, int chapter, string logFrom)
        {
            // A chapter of 0 or below uses the current chapter's data.
            var datas = chapter > 0 ? self.GetChapter(chapter) : self.ChapterData;
            var list = datas.QueryLongList("HeroList");
            if (list == null || list.Count == 0)
            {
                return;
            }

            // Each listed unit is removed through the domain before the HeroList key is deleted,
            // so the list is not left pointing at removed units.
            for (var i = 0; i < list.Count; i++)
            {
                var id = list[i];
                self.Domain.RemoveSpecialUnit(id, logFrom);
            }

            datas.Remove("HeroList");
        }

        // 是否解锁
        public static bool IsUnlock(this SecretMapInfo self, int chapter)
        {
            // Chapter 1 and below, or the UnlockAll flag, skip every requirement.
            if (chapter <= 1 || self.UnlockAll)
            {
                return true;
            }

            // SecretMapUnlockLv must hold an entry for this chapter; a missing entry logs an error
            // and leaves the chapter locked.
            if (CommonConfig.SecretMapUnlockLv.Length < chapter)
            {
                Log.Error($"秘境解锁条件未设置[SecretMapUnlockLv]: {chapter}");
                return false;
            }

            var role = self.Domain.Player;
            var needLv = CommonConfig.SecretMapUnlock;
            // Beyond the end of SecretMapUnlock, its last value is reused. Example: with three
            // entries, chapter 5 needs needLv[2].
            var lv = needLv.Length >= chapter ?  needLv[chapter - 1] : needLv[needLv.Length - 1]; // 最后一章的关卡要求不再变更
            // Both rules must hold: the player's total passed levels, and the previous chapter's
            // progress value.
            if (role.TotalPassLevel >= CommonConfig.SecretMapUnlockLv[chapter - 1] && self.GetFinishValue(chapter - 1) >= lv)
            {
                return true;
            }

            return false;
        }

        // 是否领取成就
        public static bool IsRecArchieve(this SecretMapInfo self, int id)
        {
            var datas = self.Archieves;
            // Achievement ids are stored as string keys.
            if (datas is not null && datas.ContainsKey(id.ToString()))
            {
                return true;
            }
            return false;
        }

        public static void DoEvent(this SecretMapInfo self, Vector2Int coordinate)
        {
            var mapData = SecretMapHelper.Instance.GetMapInfo(self.Chapter, self.Map);
            var nodeInfo = mapData.GetNode(coordinate);
            // A coordinate missing from the current map's layout is logged with the chapter and
            // map.
            if (nodeInfo == null)
            {
                Log.Error($"[{mapData.Chapter}-{mapData.Map}]获取不到节点配置:  {coordinate}");
                return;
            }

            var type = (SecretMapNodeType)nodeInfo.Type;
            switch (type)
            {
                case SecretMapNodeType.TransmitEnter:
                    break;
            }
        }

        // 是否通过节点
        public static bool IsPassNode(this SecretMapInfo self, int node)
        {
            var nodeEns = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, self.Map, node);
            // A cell with no runtime record counts as not passed.
            return nodeEns is not null && nodeEns.IsPass();
        }

        public static bool IsPass(this SecretMapNodeEns self)
        {
            // Example: a record that is unfinished but in state 0 counts as passed.
            return self.IsDone || self.State == 0; // 已执行或者是地块
        }

        public static bool IsNoPass(this SecretMapNodeEns self)
        {
            // For an existing record this is the exact negation of IsPass. Unlike IsPassNode, it
            // takes the record directly, so a missing record is never considered.
            return !self.IsDone && self.State != 0;
        }
    }
}
