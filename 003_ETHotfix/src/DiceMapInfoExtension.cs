/*
 * Extension methods on DiceMapInfo that run a dice board game. They refill dice at half-day
 * boundaries and settle the node a role reaches, either on the world map or on a separate match
 * map, then grant the rewards. World-map moves go through TriggerNormalEvent and match-map moves
 * through TriggerMatchEvent, and both hand off to the private TriggerEvent. Box, Turntable, Rush,
 * Treasure and Pvp nodes are left in State 1 there, and TriggerFinishEvent completes them once the
 * player acts. Rewards flow through GiveBonusEvent into GiveDiceMapBonus, which adds them to
 * MatchMapBonus instead of paying the player while InMatchMap is set. The methods share the role's
 * occupation data, match data, buff charges, ShopList, MatchTimes and per-event level and stop
 * counters.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ETHotfix
{
    public static class DiceMapInfoExtension
    {
        public static Func<int, DiceMapLvInfo> GetLvInfo;
        /// <summary>
        /// 更新骰子
        /// </summary>
        public static void BalanceDice(this DiceMapInfo self)
        {
            // Dice refilling is skipped entirely until unlock 119 is open; BalanceTime is not
            // touched in that case either.
            if (!self.Domain.IsUnlock(119)) return;

            int now = DateMgr.Game.Now;
            int startTime = DateMgr.Game.GetDayStartTime();
            int day6Time = startTime + 12 * 3600;
            // Picks the latest half-day boundary already reached: at day start + 15h it is day
            // start + 12h, at day start + 5h it is the day start itself.
            int balanceTime = now >= day6Time ? day6Time : startTime;
            // The first run only records the boundary and grants nothing, so a new player gets no
            // backlog of dice.
            if (self.BalanceTime == 0)
            {
                self.BalanceTime = balanceTime;
                return;
            }
            // Returns when no new boundary has passed since the last balance, so repeated calls
            // within the same half-day grant nothing.
            if (balanceTime <= self.BalanceTime) return;
            int currNum = self.Domain.GetItemNum(1139);
            DiceMapLevelConfig config = DiceMapLevelConfigCategory.Instance.Get(self.Level);
            // Dice are only topped up while the held count of item 1139 is below the level's
            // MaxCount, and the grant is capped at the gap: MaxCount 10, held 7 and count 6 gives
            // 3.
            if (currNum < config.MaxCount)
            {
                // The integer division runs before the multiply, so each full 43200-second (12 h)
                // period gives DiceCount dice: a gap of 86400 s gives 2 × DiceCount.
                int count = (int)((balanceTime - self.BalanceTime) / 43200 * config.DiceCount);
                self.Domain.GiveBonus(1139, Math.Min(count, config.MaxCount - currNum), "骰子每日刷新");
            }
            // BalanceTime moves to the new boundary even when the cap blocked the grant, so
            // periods spent at the cap are not credited later.
            self.BalanceTime = balanceTime;
        }
        /// <summary>
        /// 通用格子事件结算计算
        /// </summary>
        /// <param name="self"></param>
        public static DData TriggerStopEvent(this DiceMapInfo self, Role role, int posIndex, bool isMatch = false)
        {
            // GetMapLevel(true) gives the real config level, which is the match map's p1 inside a
            // match. The node container below is keyed by GetMapLevel(), which is 0 inside a
            // match.
            int level = self.GetMapLevel(true);
            DiceMapLevelConfig levelConfig = DiceMapLevelConfigCategory.Instance.Get(level);
            DiceMapLvInfo lvInfo = DiceMapHelper.Instance.GetMapInfo(levelConfig.Map);

            DiceMapNodeInfo node = lvInfo.GetNode(posIndex);
            DiceMapNodeType type = (DiceMapNodeType)node.Type;
            DiceMapNodeEns nodeEns = role.DiceMapNodeContainer.GetNode(self.GetMapLevel(), posIndex);

            // A Random node takes its actual type from the per-node RandomEvent already stored on
            // the node state.
            if (type == DiceMapNodeType.Random)
            {
                type = (DiceMapNodeType)nodeEns.RandomEvent;
            }

            // Occupation entries are checked only outside match mode. They are keyed by the node
            // index as a string.
            if (!isMatch)
            {
                var ground = role.DiceMapInfo.EventOccupationData?? new DData();
                var uniqueData = ground.QueryData(nodeEns.NodeIndex.ToString());
                if (uniqueData != null && uniqueData.Count > 0)
                {
                    int occupationType = uniqueData.QueryInt("type", 0);
                    // An entry of type 2 is consumed: the node is marked done, the entry is
                    // removed and {"o":0} is returned. Any other type only marks the node done and
                    // returns an empty result.
                    if (occupationType == 2)
                    {
                        nodeEns.SetDone(true);
                        role.DiceMapInfo.EventOccupationData.Remove(nodeEns.NodeIndex.ToString());
                        // Reassigning the property after the in-place Remove makes its setter run
                        // again; without it only the inner object changes.
                        role.DiceMapInfo.EventOccupationData = role.DiceMapInfo.EventOccupationData;
                        return new DData("o", 0);
                    }
                    else
                    {
                        nodeEns.SetDone(true);
                        return new DData();
                    }
                }
            }

            DData result = new DData();
            // Only Start, Shop, the Match family and GuardenSite are settled here. Every other
            // type falls to default and returns null, and Start and GuardenSite do nothing when
            // isMatch is true.
            switch (type)
            {
                case DiceMapNodeType.Start:
                    if (!isMatch)
                    {
                        result.Set("type", (int)type);
                        // Start resets the finished round using the current guard count and grants
                        // the event keyed directly by node.Config. This differs from TriggerEvent,
                        // which uses node.Config * 10000 + level.
                        role.DiceMapNodeContainer.ResetFinishRound(lvInfo, levelConfig, role.DiceMapNodeContainer.GuardenNum());
                        self.GiveBonusEvent(node.Config, result);
                        nodeEns.SetDone(true);
                    }
                    break;
                case DiceMapNodeType.Shop:
                    // Shop draws three ids from the event config whose id is the node type value.
                    // A null draw aborts with null before anything is stored, and the ids are
                    // appended to ShopList with their new positions returned under "s".
                    List<int> ids = self.GetRandomEvent((int)type, 3);
                    if (ids == null) return null;
                    List<int> indexes = self.AddShopItem(ids);
                    result.Set("s", indexes);
                    nodeEns.SetDone(true);
                    result.Set("type", (int)type);
                    break;
                case DiceMapNodeType.Match:
                case DiceMapNodeType.MatchBroken:
                case DiceMapNodeType.Match_Diamond:
                case DiceMapNodeType.Match_Gold:
                case DiceMapNodeType.Match_Emblem:
                case DiceMapNodeType.MatchBroken_Guarden:
                    // Match-family nodes are settled here only in match mode, where they are
                    // flagged with "p16" and marked done.
                    if (isMatch)
                    {
                        result.Set("p16", 0);
                        nodeEns.SetDone(true);
                        result.Set("type", (int)type);
                    }
                    break;
                case DiceMapNodeType.GuardenSite:
                    if (!isMatch)
                    {
                        int guardenlevel = self.GetEventLevel(node.Config);
                        DiceMapRandomEventConfig guardenLevelConfig = DiceMapRandomEventConfigCategory.Instance.GetEventLevelConfig(type, guardenlevel);
                        // A new guard is created only while the guard count is below SubArgs[0] of
                        // the config for this site's event level. The stop counter for node.Config
                        // rises either way.
                        if (role.DiceMapNodeContainer.GuardenNum() < guardenLevelConfig.SubArgs[0])
                        {
                            result.Set("p18", role.DiceMapNodeContainer.CreateGuarden());
                        }
                        self.AddEventStopNum(node.Config);
                        result.Set("type", (int)type);
                        nodeEns.SetDone(true);
                    }
                    break;
                default:
                    return null;
            }
            return result;
        }
        /// <summary>
        /// 节点结算
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="eventList"></param>
        /// <param name="isMatch"></param>
        /// <returns></returns>
        public static DData TriggerNormalEvent(this DiceMapInfo self, Role role, ref List<int> eventList, bool isMatch = false)
        {
            // Works on the world map only, using Level and PosIndex directly, so the node state is
            // keyed by the real level rather than by GetMapLevel.
            int level = self.Level;
            int posIndex = self.PosIndex;
            DiceMapLevelConfig levelConfig = DiceMapLevelConfigCategory.Instance.Get(level);
            DiceMapLvInfo lvInfo = DiceMapHelper.Instance.GetMapInfo(levelConfig.Map);
            DiceMapNodeInfo node = lvInfo.GetNode(posIndex);
            DiceMapNodeType type = (DiceMapNodeType)node.Type;
            DiceMapNodeEns nodeEns = role.DiceMapNodeContainer.GetNode(level, posIndex);
            if (type == DiceMapNodeType.Random)
            {
                type = (DiceMapNodeType)nodeEns.RandomEvent;
            }
            var ground = role.DiceMapInfo.EventOccupationData ?? new DData();
            //有自己已发布的事件
            var uniqueData = ground.QueryData(nodeEns.NodeIndex.ToString());
            if (uniqueData != null && uniqueData.Count > 0)
            {
                int occupationType = uniqueData.QueryInt("type", 0);
                // The occupation rule is the reverse of TriggerStopEvent's: type 1 only marks the
                // node done. Every other type is removed and returns {"o":0}.
                if (occupationType == 1)
                {
                    nodeEns.SetDone(true);
                    return new DData();
                }
                else
                {
                    nodeEns.SetDone(true);
                    role.DiceMapInfo.EventOccupationData.Remove(nodeEns.NodeIndex.ToString());
                    role.DiceMapInfo.EventOccupationData = role.DiceMapInfo.EventOccupationData;
                    return new DData("o", 0);
                }
            }
            // No occupation entry means the node is settled normally, with isMatch false and no
            // event-level data.
            return TriggerEvent(self, role, ref eventList, false, level, levelConfig, lvInfo, node, type, nodeEns);
        }
        public static DData TriggerMatchEvent(this DiceMapInfo self, Role role, ref List<int> eventList, bool isMatch)
        {
            // MatchMapData uses the same keys as ExportMatchData: p1 is the map level, p3 the
            // event levels and p4 the occupation data.
            int level = role.DiceMapInfo.MatchMapData.QueryInt("p1");
            var eventLevelData = role.DiceMapInfo.MatchMapData.QueryData("p3");
            int posIndex = self.MatchPosIndex;
            DiceMapLevelConfig levelConfig = DiceMapLevelConfigCategory.Instance.Get(level);
            DiceMapLvInfo lvInfo = DiceMapHelper.Instance.GetMapInfo(levelConfig.Map);
            DiceMapNodeInfo node = lvInfo.GetNode(posIndex);
            DiceMapNodeType type = (DiceMapNodeType)node.Type;

            // Match-map node states live under level 0 in the shared container, apart from the
            // world-map states.
            DiceMapNodeEns nodeEns = role.DiceMapNodeContainer.GetNode(0, posIndex);
            if (type == DiceMapNodeType.Random)
            {
                type = (DiceMapNodeType)nodeEns.RandomEvent;
            }
            var ground = role.DiceMapInfo.MatchMapData?.QueryData("p4") ?? new DData();
            //已结算过的格子
            if (ground.ContainsKey(nodeEns.NodeIndex.ToString()))
            {
                nodeEns.SetDone(true);
                return new DData();
            }
            // MatchEventType 1 or 2 puts the node in State 1 and returns {"match": type} to the
            // caller. It is not marked done and no reward is given.
            if (nodeEns.MatchEventType == 1 || nodeEns.MatchEventType == 2)
            {
                nodeEns.State = 1;
                return new DData("match", nodeEns.MatchEventType);
            }
            // The p3 event levels are passed on so Barracks and Mine use the match map's levels
            // instead of the role's own.
            return TriggerEvent(self, role, ref eventList, true, level, levelConfig, lvInfo, node, type, nodeEns, eventLevelData);
        }
        private static DData TriggerEvent(this DiceMapInfo self, Role role, ref List<int> eventList, bool isMatch, int level,
            DiceMapLevelConfig levelConfig, DiceMapLvInfo lvInfo, DiceMapNodeInfo node, DiceMapNodeType type,
            DiceMapNodeEns nodeEns, DData eventLevelData = null)
        {
            DData result = new DData();
            // Checking the Diamond mystery consumes one charge if any remain, so this must run
            // exactly once per settlement.
            bool diamondDoubleMysteryType = self.TryMysteryType(DiceMapMysteryType.Diamond, isMatch);
            // If that charge was the last one counted under buff id 706, the result gets "all":0.
            if (diamondDoubleMysteryType && self.GetBuffTimes(706, isMatch) <= 0)
            {
                result.Set("all", 0);
            }
            // Most fixed rewards use the event id type × 10000 + level; for type value 3 on level
            // 5 that is 30005.
            switch (type)
            {
                case DiceMapNodeType.Start:
                    if (!isMatch)
                    {
                        // In match mode the Start node only gets marked done, with no round reset
                        // and no reward.
                        role.DiceMapNodeContainer.ResetFinishRound(lvInfo, levelConfig, role.DiceMapNodeContainer.GuardenNum());
                        self.GiveBonusEvent(node.Config * 10000 + level, result);
                    }
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Exp:
                    // When a Diamond charge was consumed, the Exp node pays the bonus list of
                    // random event 706 instead of its normal reward and sets "p14".
                    if (diamondDoubleMysteryType)
                    {
                        DiceMapRandomEventConfig diceconfig = DiceMapRandomEventConfigCategory.Instance.Get(706);
                        self.GiveDiceMapBonus(diceconfig.GetBonusInfos(), result);
                        result.Set("p14", 0);
                    }
                    else if (self.TryMysteryType(DiceMapMysteryType.Reward, isMatch))
                    {
                        self.GiveBonusEvent((int)type * 10000 + level, result);
                        self.GiveBonusEvent((int)type * 10000 + level, result);
                        if (role.Player.IsInThemeWelcomeBack())
                            self.GiveBonusEvent((int)type * 10000 + level, result, 3);
                        eventList.Add(701);
                    }
                    else
                    {
                        self.GiveBonusEvent((int)type * 10000 + level, result);
                        if (role.Player.IsInThemeWelcomeBack())
                            self.GiveBonusEvent((int)type * 10000 + level, result, 3);
                    }
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Coin:
                    // On the world map Coin rewards go straight to the role with a null result,
                    // and are collected afterwards by role.ExportBonus into "bonus". In match mode
                    // they accumulate in result.
                    self.GiveBonusEvent((int)type * 10000 + level, isMatch ? result : null);
                    if (self.TryMysteryType(DiceMapMysteryType.Reward, isMatch))
                    {
                        self.GiveBonusEvent((int)type * 10000 + level, isMatch ? result : null);
                        eventList.Add(701);
                    }
                    if (role.Player.IsInThemeWelcomeBack())
                        self.GiveBonusEvent((int)type * 10000 + level, isMatch ? result : null, 3);
                    if (!isMatch)
                        result.Set("bonus", role.ExportBonus());
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Box:
                case DiceMapNodeType.Turntable:
                case DiceMapNodeType.Rush:
                case DiceMapNodeType.Treasure:
                    // These types are left pending in State 1 without being marked done;
                    // TriggerFinishEvent gives their reward.
                    nodeEns.State = 1;
                    break;
                case DiceMapNodeType.Barracks:
                case DiceMapNodeType.Mine:
                    int sublevel = 1;
                    if (isMatch)
                    {
                        // In match mode the level comes from the p3 data keyed by node.Config,
                        // falling back to 1 when the data or the key is missing.
                        sublevel = eventLevelData?.QueryInt(node.Config.ToString(),1) ?? 1;
                    }
                    else
                    {
                        sublevel = self.GetEventLevel(node.Config);
                    }
                    DiceMapRandomEventConfig subconfig = DiceMapRandomEventConfigCategory.Instance.GetEventLevelConfig(type, sublevel);

                    self.GiveDiceMapBonus(subconfig.GetBonusInfos(), result);

                    // Only world-map stops count toward the event's stop counter.
                    if (!isMatch)
                        self.AddEventStopNum(node.Config);
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Mystery:
                    // Draws one random event from the node's config and adds its Arg as charges of
                    // that event's buff, returning its id under "b". A config without random
                    // events makes the whole settlement return null.
                    List<int> mysteryid = self.GetRandomEvent(node.Config);
                    if (mysteryid == null) return null;
                    DiceMapRandomEventConfig mconfig = DiceMapRandomEventConfigCategory.Instance.Get(mysteryid[0]);
                    self.AddBuffTimes(mconfig.Id, mconfig.Arg, isMatch);
                    result.SetInt("b", mconfig.Id);
                    nodeEns.SetDone(true);
                    if (!isMatch)
                        role.AddRecord(1069);
                    break;
                case DiceMapNodeType.Pvp:
                    List<int> pvpTeamIds = new List<int>();
                    DiceMapEventConfig pvpConfig = DiceMapEventConfigCategory.Instance.Get(node.Config);
                    // Builds the pool 1..Args and picks two entries as the two teams; with Args 4
                    // the pool is [1,2,3,4]. The code reads two entries from the selection.
                    for (int i = 1; i <= pvpConfig.Args; i++)
                    {
                        pvpTeamIds.Add(i);
                    }
                    List<int> selectIds = RandomX.I.SelectItems(pvpTeamIds, 2);
                    role.DiceMapInfo.PvpEventTeam1 = selectIds[0];
                    role.DiceMapInfo.PvpEventTeam2 = selectIds[1];
                    // The Pvp node stays pending until TriggerFinishEvent receives the win flag.
                    nodeEns.State = 1;
                    break;
                case DiceMapNodeType.Shop:
                    List<int> ids = self.GetRandomEvent((int)type, 3);
                    if (ids == null) return null;
                    List<int> indexes = self.AddShopItem(ids);
                    result.Set("s", indexes);
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Collect:
                    List<int> indexList = new List<int>();
                    // Scans every stored node with a nonzero level, which excludes match-map nodes
                    // since those live under level 0. Each unsettled Coin node has its reward paid
                    // now and is turned into Coin2, so it is not collected a second time.
                    foreach (DiceMapNodeEns ens in role.DiceMapNodeContainer.Values)
                    {
                        if (ens.Level != 0 && ens.RandomEvent == (int)DiceMapNodeType.Coin && !ens.IsDone)
                        {
                            // The coin reward uses the current map level, not the scanned node's
                            // level.
                            self.GiveBonusEvent(ens.RandomEvent * 10000 + level, null);
                            ens.RandomEvent = (int)DiceMapNodeType.Coin2;
                            indexList.Add(ens.NodeIndex);
                        }
                    }
                    result.Set("bonus", role.ExportBonus());
                    result.Set("p12", indexList);
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.RandomGo:
                    // RandomGo only tags the node with mystery type 702 and marks it done; no
                    // reward is given here.
                    nodeEns.MysteryType = 702;
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Diamond:
                    // Adds the charges configured on random event 706; these are the charges the
                    // Exp branch consumes through the Diamond mystery check.
                    DiceMapRandomEventConfig moneyconfig = DiceMapRandomEventConfigCategory.Instance.Get(706);
                    self.AddBuffTimes(moneyconfig.Id, moneyconfig.Arg, isMatch);
                    result.SetInt("b", moneyconfig.Id);
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Match:
                case DiceMapNodeType.MatchBroken:
                case DiceMapNodeType.Match_Diamond:
                case DiceMapNodeType.Match_Gold:
                case DiceMapNodeType.Match_Emblem:
                case DiceMapNodeType.MatchBroken_Guarden:
                    if (isMatch)
                    {
                        result.Set("p16", 0);
                        nodeEns.SetDone(true);
                    }
                    else
                    {
                        // Outside a match the node grants one match entry of its own type, counted
                        // in MatchTimes.
                        self.AddMatchTimes((int)type, 1);
                        nodeEns.SetDone(true);
                    }
                    break;
                case DiceMapNodeType.GuardenSite:
                    if (!isMatch)
                    {
                        int guardenlevel = self.GetEventLevel(node.Config);
                        DiceMapRandomEventConfig guardenLevelConfig = DiceMapRandomEventConfigCategory.Instance.GetEventLevelConfig(type, guardenlevel);
                        if (role.DiceMapNodeContainer.GuardenNum() < guardenLevelConfig.SubArgs[0])
                        {
                            result.Set("p18", role.DiceMapNodeContainer.CreateGuarden());
                        }
                        self.AddEventStopNum(node.Config);
                    }
                    // GuardenSite is marked done in both modes, but guards are created only on the
                    // world map.
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Guarden:
                    if (isMatch)
                    {
                        result.Set("p19", true);
                        // The guard's node index is appended to the p5 list in the match data and
                        // the list is written back. The role is then flagged Arrested and loses
                        // Flawless.
                        var guarden = role.DiceMapInfo.MatchMapData.QueryIntList("p5", false);
                        guarden.Add(node.Index);
                        role.DiceMapInfo.MatchMapData.Set("p5", guarden);
                        role.DiceMapInfo.MatchMapData = role.DiceMapInfo.MatchMapData;
                        self.Arrested = true;
                        //寡不敌众 仇敌加成减半
                        if (role.DiceMapInfo.MatchMapBonus?.Count > 0)
                        {
                            foreach (var key in role.DiceMapInfo.MatchMapBonus.Keys)
                            {
                                // Each reward above 1 is halved by integer division and the halved
                                // amount is added to MatchCostMapBonus. For 7, the stored value
                                // becomes 3 and 3 is added, so the odd unit lands in neither.
                                var value = (int)role.DiceMapInfo.MatchMapBonus[key];
                                if (value > 1)
                                {
                                    role.DiceMapInfo.MatchMapBonus[key] = value / 2;
                                    role.DiceMapInfo.MatchCostMapBonus.AddInt(key, value / 2);
                                }
                            }
                            role.DiceMapInfo.MatchMapBonus = role.DiceMapInfo.MatchMapBonus;
                            role.DiceMapInfo.MatchCostMapBonus = role.DiceMapInfo.MatchCostMapBonus;
                        }
                        role.AddRecord(1073);
                        role.DiceMapInfo.Flawless = false;
                    }
                    else
                    {
                        // On the world map a guard node pays event 30000 + level, doubled by a
                        // Reward charge.
                        self.GiveBonusEvent(30000 + level, null);
                        if (self.TryMysteryType(DiceMapMysteryType.Reward, isMatch))
                        {
                            self.GiveBonusEvent(30000 + level, null);
                            eventList.Add(701);
                        }
                        result.Set("bonus", role.ExportBonus());
                        nodeEns.SetDone(true);
                    }
                    break;
                case DiceMapNodeType.Match_DiamondItem:
                case DiceMapNodeType.Match_GoldItem:
                case DiceMapNodeType.Match_EmblemItem:
                    // Match item nodes use the node type value itself as the event id, without the
                    // level term.
                    self.GiveBonusEvent((int)type, result);
                    nodeEns.SetDone(true);
                    break;
                // This arrests the role like a match-map guard, but records no p5 index, leaves
                // match rewards unhalved and does not mark the node done.
                case DiceMapNodeType.MatchBroken_GuardenItem:
                    result.Set("p19", true);
                    self.Arrested = true;
                    role.AddRecord(1073);
                    role.DiceMapInfo.Flawless = false;
                    break;
                case DiceMapNodeType.MatchBroken_GuardenItem2:
                    nodeEns.SetDone(true);
                    break;
                default:
                    Log.Error($"触发了不存在的事件{node.Type}");
                    return null;
            }
            return result;
        }
        /// <summary>
        /// 点完骰子按钮 触发对应事件完成 Transport除外
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static DData TriggerFinishEvent(this DiceMapInfo self, Role role, DData args)
        {
            DData result = new DData();
            // Uses the real level and the current position for whichever map is active, resolving
            // the node the previous trigger left pending.
            int level = self.GetMapLevel(true);
            int posIndex = self.GetPosIndex();
            DiceMapLevelConfig levelConfig = DiceMapLevelConfigCategory.Instance.Get(level);
            DiceMapLvInfo lvInfo = DiceMapHelper.Instance.GetMapInfo(levelConfig.Map);
            DiceMapNodeInfo node = lvInfo.GetNode(posIndex);
            DiceMapNodeType type = (DiceMapNodeType)node.Type;
            DiceMapNodeEns nodeEns = role.DiceMapNodeContainer.GetNode(self.GetMapLevel(), posIndex);
            if (type == DiceMapNodeType.Random)
            {
                type = (DiceMapNodeType)nodeEns.RandomEvent;
            }
            switch (type)
            {
                case DiceMapNodeType.Box:
                case DiceMapNodeType.Turntable:
                    // Box and Turntable draw one weighted random event from the node config, pay
                    // its bonus list and return its id under "id".
                    List<int> ids = self.GetRandomEvent(node.Config);
                    if (ids == null) return null;
                    DiceMapRandomEventConfig econfig = DiceMapRandomEventConfigCategory.Instance.Get(ids[0]);
                    self.GiveDiceMapBonus(econfig.GetBonusInfos(), result);
                    result.Set("id", ids[0]);
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Pvp:
                    // A Pvp node always completes, but pays out only when args carries isWin true.
                    if (args.QueryBoolean("isWin", false))
                    {
                        List<int> pvpids = self.GetRandomEvent(node.Config);
                        if (pvpids == null) return null;
                        DiceMapRandomEventConfig pvpconfig = DiceMapRandomEventConfigCategory.Instance.Get(pvpids[0]);
                        self.GiveDiceMapBonus(pvpconfig.GetBonusInfos(), result);
                    }
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Rush:
                    int index = 0;
                    int own = 0;
                    // Rush advances five nodes ahead and settles each by its kind. The else-if
                    // chain settles each node at most once.
                    for (int i = 1; i <= 5; i++)
                    {
                        // Wraps past the last node: with MaxIndex 20 and posIndex 18, i = 3 gives
                        // 21, which wraps to 1. Exactly MaxIndex stays unwrapped.
                        index = (i + posIndex) > lvInfo.MaxIndex ? (i + posIndex) % lvInfo.MaxIndex : (i + posIndex);
                        DiceMapNodeInfo info = lvInfo.GetNode(index);
                        DiceMapNodeEns nEns = role.DiceMapNodeContainer.GetNode(self.GetMapLevel(), index);
                        if (nEns.RandomEvent == (int)DiceMapNodeType.Coin || nEns.RandomEvent == (int)DiceMapNodeType.Coin2)
                        {
                            self.GiveBonusEvent(nEns.RandomEvent * 10000 + level, null);
                            nEns.SetDone(true);
                        }
                        else if (nEns.RandomEvent == 19)
                        {
                            self.GiveBonusEvent(30000 + level, null);
                            nEns.SetDone(true);
                        }
                        else if (info.Type == 1)
                        {
                            own = info.Index;
                            nEns.SetDone(true);
                        }
                        else if (nEns.RandomEvent == (int)DiceMapNodeType.Shop)
                        {
                            List<int> shopids = self.GetRandomEvent(nEns.RandomEvent, 3);
                            // A failed shop draw skips that node without marking it done.
                            if (shopids == null) continue;
                            List<int> shopindexes = self.AddShopItem(shopids);
                            nEns.SetDone(true);
                        }
                        // If the fifth node, where the role lands, was not settled on the way, it
                        // is set to State 2.
                        if (i == 5 && !nEns.IsDone)
                        {
                            nEns.State = 2;
                        }
                    }
                    result.Set("bonus", role.ExportBonus());
                    // After the loop, index holds the fifth node, which is returned as "t" and
                    // becomes the new position on whichever map is active.
                    result.Set("t", index);
                    if (own != 0)
                    {
                        // The own-node reward is paid after "bonus" was exported and is reported
                        // separately under "s", keyed by that node index.
                        self.GiveBonusEvent(10000 + level, null);
                        result.Set("s", new DData(own.ToString(),
                            new DData("bonus", role.ExportBonus())));
                    }
                    if (self.InMatchMap)
                        self.MatchPosIndex = index;
                    else
                        self.PosIndex = index;
                    nodeEns.SetDone(true);
                    break;
                case DiceMapNodeType.Treasure:
                    // GetTreasureBonus writes the drawn ids into result as "p15" before the bonus
                    // list is paid.
                    self.GiveDiceMapBonus(self.GetTreasureBonus(result), result);
                    nodeEns.SetDone(true);
                    break;
                default:
                    Log.Error($"触发了不存在的事件{node.Type}");
                    return null;
            }
            // Task records for Box, Turntable and Pvp are counted only outside the match map.
            if (!role.DiceMapInfo.InMatchMap)
            {
                switch (type)
                {
                    case DiceMapNodeType.Box:
                        role.AddRecord(1063);
                        break;
                    case DiceMapNodeType.Turntable:
                        role.AddRecord(1068);
                        break;
                    case DiceMapNodeType.Pvp:
                        role.AddRecord(1070);
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// 给予骰子玩法奖励
        /// </summary>
        /// <returns></returns>
        public static void GiveDiceMapBonus(this DiceMapInfo self, List<BonusInfo> bonus, DData result, int magicType = 0)
        {
            // Inside the match map rewards are not given to the player; they are summed per
            // ClassId into MatchMapBonus and magicType is ignored.
            if(self.InMatchMap)
            {
                DData bonusExt = new DData();
                foreach (BonusInfo binfo in bonus)
                {
                    self.MatchMapBonus.AddInt(binfo.ClassId.ToString(), binfo.Amount);
                    if(bonusExt.ContainsKey(binfo.ClassId.ToString()))
                    {
                        DData data = bonusExt.QueryData(binfo.ClassId.ToString());
                        data.AddLong("Num", binfo.Amount);
                        bonusExt.Set(binfo.ClassId.ToString(), data);
                    }
                    else
                    {
                        bonusExt.Set(binfo.ClassId.ToString(), new DData { { "ID", binfo.ClassId }, { "Num", binfo.Amount } });
                    }
                }
                self.MatchMapBonus = self.MatchMapBonus;
                if(result != null)
                {
                    // Merges the bonus already in result with the role's exported bonus. Repeated
                    // calls for one settlement therefore build one combined "bonus" entry.
                    RewardInfos backup = RewardInfos.Restore(result.QueryData("bonus"));
                    backup.Import(self.Domain.ExportBonus());
                    result.Set("bonus", backup.Export(true));
                }
            }
            else
            {
                // Outside a match the rewards go to the role directly, with magicType passed
                // through.
                self.Domain.GiveBonus(bonus, "骰子玩法事件", magicType);
                if (result != null)
                {
                    RewardInfos backup = RewardInfos.Restore(result.QueryData("bonus"));
                    backup.Import(self.Domain.ExportBonus());
                    result.Set("bonus", backup.Export(true));
                }
            }
        }
        /// <summary>
        /// 给予骰子玩法固定事件的奖励
        /// </summary>
        /// <param name="config"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static void GiveBonusEvent(this DiceMapInfo self, int config, DData result, int magicType = 0)
        {
            // The id is a DiceMapEventConfig id, built by callers for example as type × 10000 +
            // level.
            DiceMapEventConfig eventconfig = DiceMapEventConfigCategory.Instance.Get(config);
            self.GiveDiceMapBonus(eventconfig.GetBonusInfos(), result, magicType);
        }

        private static List<int> GetRandomEvent(this DiceMapInfo self, int config, int count = 1)
        {
            DiceMapEventConfig eventconfig = DiceMapEventConfigCategory.Instance.Get(config);
            // A config with no random events logs an error and returns null; every caller then
            // gives up and returns null itself.
            if (eventconfig.RandomEvent.Length == 0)
            {
                Log.Error($"未配置随机事件{config}");
                return null;
            }
            Dictionary<int, int> pairs = new Dictionary<int, int>();
            for (int i = 0; i < eventconfig.RandomEvent.Length; i++)
            {
                DiceMapRandomEventConfig mconfig = DiceMapRandomEventConfigCategory.Instance.Get(eventconfig.RandomEvent[i]);
                // Missing random-event configs are logged and skipped, so the remaining entries
                // still take part in the draw.
                if (mconfig == null)
                {
                    Log.Error($"未配置的随机事件{eventconfig.RandomEvent[i]}");
                    continue;
                }
                // Random event 703 is excluded while in the match map.
                if (self.InMatchMap && mconfig.Id == 703) continue;

                // An id listed twice in the config would make Dictionary.Add throw.
                pairs.Add(mconfig.Id, mconfig.Weight);
            }
            List<int> result = new List<int>();
            // Makes count separate weighted draws from the same table; pairs is not changed
            // between draws.
            for (int i = 0; i < count; i++)
            {
                result.Add(RandomX.I.Select(pairs));
            }
            return result;
        }
        /// <summary>
        /// 添加商店道具
        /// </summary>
        /// <param name="self"></param>
        public static List<int> AddShopItem(this DiceMapInfo self, List<int> ids)
        {
            List<int> indexes;
            if (self.ShopList == null)
                self.ShopList = new List<int>();
            indexes = new List<int>();
            for(int i = 0; i < ids.Count; i++)
            {
                // Returns the positions the new ids will take in ShopList: with 4 items already
                // there and 3 added, it returns [4,5,6].
                indexes.Add(self.ShopList.Count + i);
            }
            self.ShopList.AddRange(ids);
            self.ShopList = self.ShopList;
            return indexes;
        }
        /// <summary>
        /// 尝试道具奖励
        /// </summary>
        /// <param name="self"></param>
        /// <param name="type"></param>
        /// <param name="isMatch"></param>
        /// <returns></returns>
        public static bool TryMysteryType(this DiceMapInfo self, DiceMapMysteryType type, bool isMatch = false)
        {
            // Consumes one charge when any remain, so calling this is not a pure check; it returns
            // whether a charge was used.
            if (self.GetBuffTimes((int)type,isMatch) > 0)
            {
                self.SubBuffTimes((int)type, isMatch);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 导出当前赌场数据
        /// </summary>
        /// <returns></returns>
        public static DData ExportMatchData(this DiceMapInfo self)
        {
            // Snapshots the world-map state with the same keys TriggerMatchEvent reads back. p4
            // holds occupation data and p5 the guard indexes.
            return new DData
            {
                { "p1", self.Level },  //当前赌场地图id
                { "p2", self.PosIndex },  //当前位置
                { "p3", self.EventLevelData }, //世界地图事件等级
                { "p4", self.EventOccupationData },
                { "p5", self.Domain.DiceMapNodeContainer.ExportGuardenIndex() },
            };
        }
        /// <summary>
        /// 宝藏随机事件获取
        /// </summary>
        /// <param name="self"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static List<BonusInfo> GetTreasureBonus(this DiceMapInfo self, DData result)
        {
            List<BonusInfo> bonus = new List<BonusInfo>();
            // Three separate draws: two give bonus lists, and the third gives only a multiplier
            // taken from its Arg.
            List<int> cids = self.GetRandomEvent(150001);
            List<int> bids = self.GetRandomEvent(150002);
            List<int> mids = self.GetRandomEvent(150003);
            // If any draw fails, null is returned and "p15" is never written.
            if (cids == null || bids == null || mids == null) return null;
            DiceMapRandomEventConfig cdrconfig = DiceMapRandomEventConfigCategory.Instance.Get(cids[0]);
            DiceMapRandomEventConfig bkconfig = DiceMapRandomEventConfigCategory.Instance.Get(bids[0]);
            DiceMapRandomEventConfig mmconfig = DiceMapRandomEventConfigCategory.Instance.Get(mids[0]);
            List<BonusInfo> cbonus = cdrconfig.GetBonusInfos();
            List<BonusInfo> bbonus = bkconfig.GetBonusInfos();
            foreach(BonusInfo info in cbonus)
            {
                // Amounts are scaled by the third draw's Arg: 50 of an item with Arg 3 becomes
                // 150.
                bonus.Add(BonusInfo.Build(info.ClassId, info.Amount * mmconfig.Arg));
            }
            foreach (BonusInfo info in bbonus)
            {
                bonus.Add(BonusInfo.Build(info.ClassId, info.Amount * mmconfig.Arg));
            }
            result.Set("p15", new[] { cids[0],bids[0],mids[0] });
            return bonus;
        }

        public static void AddMatchTimes(this DiceMapInfo self,int type,int times)
        {
            // MatchTimes is created on first use and then counted per type, keyed by the type as a
            // string.
            if(self.MatchTimes == null)
            {
                self.MatchTimes = new DData();
            }
            self.MatchTimes.AddInt(type.ToString(), times);
            self.MatchTimes = self.MatchTimes;
        }

        public static void SubMatchTimes(this DiceMapInfo self, int type, int times = 1)
        {
            // A null MatchTimes makes this a no-op.
            if (self.MatchTimes == null)
            {
                return;
            }
            var have = self.GetMatchTimes(type);
            // The result is not clamped, so subtracting more than is held leaves a negative count.
            self.MatchTimes.Set(type.ToString(), have - times);
            self.MatchTimes = self.MatchTimes;
        }
        public static int GetMatchTimes(this DiceMapInfo self,int type)
        {
            if (self.MatchTimes == null)
            {
                return 0;
            }
            else
            {
                return self.MatchTimes.QueryInt(type.ToString(),0);
            }
        }

        /// <summary>
        /// 每日刷新
        /// </summary>
        /// <param name="self"></param>
        public static void UpdateDaily(this DiceMapInfo self)
        {
            if (self.ShopList != null)
            {
                
                    // The larger of 128 and the list count is taken before Clear, and that value
                    // is passed to ResetShopSaled.
                    var shopsaled = Math.Max(128, self.ShopList.Count);
                    self.ShopList.Clear();
                    self.ShopList = self.ShopList;
                    self.ResetShopSaled(shopsaled);
            }
            self.DiceBuyTimes = 0;
            // Match entries are replaced by an empty table rather than cleared in place.
            self.MatchTimes = new DData();
            // Dice refilling also runs with the daily reset, using its own half-day rule.
            self.BalanceDice();
        }

        public static int GetEventLevel(this DiceMapInfo self,int id)
        {
            // Event levels default to 1 when no data exists or the id is absent.
            if(self.EventLevelData == null)
            {
                return 1;
            }
            else
            {
                return self.EventLevelData.QueryInt(id.ToString(),1);
            }
        }

        public static void SetEventLevel(this DiceMapInfo self, int id,int level)
        {
            // Creates the table on first use, then assigns it back so the property setter sees the
            // change.
            var temp = self.EventLevelData;
            temp ??= new DData();
            temp.SetInt(id.ToString(), level);
            self.EventLevelData = temp;
        }

        public static int GetEventStopNum(this DiceMapInfo self, int id)
        {
            if (self.EventStopData == null)
            {
                // Stop counts default to 0.
                return 0;
            }
            else
            {
                return self.EventStopData.QueryInt(id.ToString(), 0);
            }
        }

        public static void AddEventStopNum(this DiceMapInfo self, int id)
        {
            var data = self.EventStopData;
            data ??= new DData();
            // Each call adds one to the counter for that event id; GuardenSite, Barracks and Mine
            // stops use it.
            data.AddInt(id.ToString(),1);
            self.EventStopData = data;
        }
        /// <summary>
        /// 0 表示世界地图
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetMapLevel(this DiceMapInfo self,bool trueLevel = false)
        {
            // Inside the match map the plain call returns 0, the key under which match node states
            // are stored. With trueLevel it returns p1 from MatchMapData, or 0 when there is no
            // match data.
            if(self.InMatchMap)
            {
                if(trueLevel)
                {
                    return self.MatchMapData?.QueryInt("p1") ?? 0;
                }
                return 0;
            }
            else
            {
                return self.Level;
            }
        }

        public static int GetPosIndex(this DiceMapInfo self)
        {
            // Picks the position on whichever map is active; TriggerFinishEvent's Rush branch
            // writes back the same way.
            if (self.InMatchMap)
            {
                return self.MatchPosIndex;
            }
            else
            {
                return self.PosIndex;
            }
        }

        public static int GetMatchTypeCount(this DiceMapInfo self,int type)
        {
            // Reads the same counter as GetMatchTimes, with 0 also when MatchTimes is null.
            return self.MatchTimes?.QueryInt(type.ToString()) ?? 0;
        }
    }
}
