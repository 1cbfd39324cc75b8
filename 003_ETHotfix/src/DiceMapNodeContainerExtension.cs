/*
 * Assigns events to the random-type nodes of a dice map held in a DiceMapNodeContainer, places and
 * counts guardian nodes, and splits node image strings. ResetLevelUp clears the container and
 * creates a node for each Random-type map node of the new level. It then calls ResetFinishRound to
 * give those nodes events and CreateGuarden to turn some of the nodes left at Nothing into
 * PutGuarden. ResetMatchMapData works on the level-0 entries, keyed through GetIID(0, index), that
 * hold a match map. It then picks one node to carry the match event and stores that node's index
 * in Domain.DiceMapInfo.MatchPosIndex. Which node gets which drawn value depends on the order in
 * which self.Values yields the nodes.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class DiceMapNodeContainerExtension
    {
        //初始化每层地图上的事件
        public static void ResetFinishRound(this DiceMapNodeContainer self, DiceMapLvInfo lvInfo, DiceMapLevelConfig lvCfg, int guardenNum)
        {
            // total sums the four configured counts, which are thresholds for black shop, chest,
            // other random events and matches. For example, RandomCount {2,3,4,1} gives total 10.
            int count = lvInfo.RandomNodeCount;
            int[] randomCounts = lvCfg.RandomCount;
            int total = randomCounts[0] + randomCounts[1] + randomCounts[2] + randomCounts[3];

            // A shortfall is only logged and the method carries on. With fewer nodes than events,
            // some configured events are simply never placed.
            if (lvInfo.RandomNodeCount < total)
            {
                Log.Error($"地图随机格子数量{lvInfo.RandomNodeCount}，小于随机事件数量{total}");
            }

            //生成随机事件上限坐标
            int[] randomEventIndexs = RandomX.I.SelectNFromM(count - guardenNum, count - guardenNum);

            //生成随机事件下标
            int index = 0;

            //是否随机云商秘宝
            bool randomDiamond = RandomX.I.Next(0, 2) == 0;
            //循环地图   初始化 / 重置格子上的事件
            foreach (DiceMapNodeEns one in self.Values)
            {
                // Nodes whose IID encodes level 0 belong to the match map built by
                // ResetMatchMapData, so this per-floor reset leaves them untouched.
                if (DiceMapNodeEns.GetLevel(one.IID) == 0)
                {
                    continue;   //看门人特殊处理
                }

                // Every non-level-0 node is marked not done, before the type and guardian filters,
                // so even nodes that keep their event are reset.
                one.SetDone(false);

                DiceMapNodeInfo node = lvInfo.GetNode(one.NodeIndex);

                if (node.Type != (int)DiceMapNodeType.Random)
                {
                    continue;
                }

                // A guardian node keeps its event and does not advance index, so the drawn values
                // go only to non-guardian random nodes.
                if(one.RandomEvent == (int)EventType.PutGuarden)
                {
                    continue;     //看门人保持不变
                }

                //添加随机事件数量达到上限，全部制为空事件
                if (index >= randomEventIndexs.Length)
                {
                    // Once the drawn array is used up, every further random node is set to
                    // Nothing. Index keeps counting so this branch stays taken.
                    one.RandomEvent = (int)EventType.Nothing;
                    index++;
                    continue;
                }

                // The drawn value is mapped through cumulative thresholds. With {2,3,4,1}: 0–1
                // gives BlackShop, 2–4 Chest, 5–8 another random event, 9 a match, and 10 or more
                // Nothing.
                int randomIndex = randomEventIndexs[index];

                if (randomIndex < randomCounts[0])      //生成黑市
                {
                    one.RandomEvent = (int)EventType.BlackShop;
                }
                else if (randomIndex < randomCounts[0] + randomCounts[1])   //生成宝箱
                {
                    one.RandomEvent = (int)EventType.Chest;
                }
                else if (randomIndex < randomCounts[0] + randomCounts[1] + randomCounts[2])     //生成随机事件
                {
                    // randomDiamond is drawn once per call, so every "other" node in this pass
                    // agrees on whether Diamond or Collect is allowed.
                    one.RandomEvent = GetRandomOtherEvent(one.NodeIndex, lvInfo.MaxIndex, randomDiamond, lvCfg.OtherRandom);
                }
                else if (randomIndex < total) //生成对战
                {
                    one.RandomEvent = GetRandomMatchType(lvInfo.Level);
                }
                else
                {
                    one.RandomEvent = (int)EventType.Nothing;
                }
                index++;
            }
        }

        //获取随机事件类型
        private static int GetRandomMatchType(int level)
        {
            // Type 0 picks from the player-match weights and type 1 from the computer-match
            // weights. Levels 1 and below always use type 0.
            int type = RandomX.I.Next(0, 2);
            if (level <= 1)
            {
                type = 0; // level 到达 2 才会随机获得野怪节点
            }
            if (type == 0)  
            {       //生成玩家对战
                int normal = DiceMapEventConfigCategory.Instance.Get((int)EventType.Match).Args;
                int box = DiceMapEventConfigCategory.Instance.Get((int)EventType.BoxMonster).Args;
                int throne = DiceMapEventConfigCategory.Instance.Get((int)EventType.ThroneMonster).Args;
                int broken = DiceMapEventConfigCategory.Instance.Get((int)EventType.BrokenMonster).Args;
                int[] weights = { normal, box, throne, broken };
                // Select's result is used as an index into weights, in the order Match,
                // BoxMonster, ThroneMonster, BrokenMonster. The weights come from each event
                // config's Args.
                int result = RandomX.I.Select(weights);
                if(result == 0)
                {
                    return (int)EventType.Match;
                }
                if (result == 1)
                {
                    return (int)EventType.BoxMonster;
                }
                if (result == 2)
                {
                    return (int)EventType.ThroneMonster;
                }
                if (result == 3)
                {
                    return (int)EventType.BrokenMonster;
                }
            }
            else
            {       //生成电脑对战
                int normal = DiceMapEventConfigCategory.Instance.Get((int)EventType.DogeMatch).Args;
                int mix = DiceMapEventConfigCategory.Instance.Get((int)EventType.CrossMonster).Args;
                int[] weights = { normal, mix };
                int result = RandomX.I.Select(weights);
                if (result == 0)
                {
                    return (int)EventType.DogeMatch;
                }
                if (result == 1)
                {
                    return (int)EventType.CrossMonster;
                }
            }
            // Reached only when Select returns an index that neither branch maps.
            return (int)EventType.Nothing;
        }

        //随机其他随机事件
        private static int GetRandomOtherEvent(int index, int maxIndex, bool randomDiamond, int[] otherRandom)
        {
            // otherRandom holds DiceMapNodeType numbers, and the chosen number itself is returned
            // and stored by the caller as RandomEvent. Types not listed in the switch are never
            // candidates.
            List<int> events = new List<int>();

            for (int i = 0; i < otherRandom.Length; i++)
            {
                switch ((DiceMapNodeType)otherRandom[i])
                {
                    case DiceMapNodeType.Rush:
                        // Rush is offered only at least six nodes before maxIndex. For example,
                        // with maxIndex 40, indices 0–34 qualify.
                        if (index <= maxIndex - 6)     //boss之前6格的位置                        
                        {
                            events.Add(otherRandom[i]);
                        }
                        break;
                    // Collect and Diamond are mutually exclusive, and the shared randomDiamond
                    // flag decides which one can appear.
                    case DiceMapNodeType.Collect:
                        if (!randomDiamond)        //随机事件没有"寻找宝石"这一事件
                        {
                            events.Add(otherRandom[i]);
                        }
                        break;
                    case DiceMapNodeType.RandomGo:
                        events.Add(otherRandom[i]);
                        break;
                    case DiceMapNodeType.Diamond:
                        if (randomDiamond)
                        {
                            events.Add(otherRandom[i]);
                        }
                        break;
                }
            }

            return RandomX.I.SelectItem(events);
        }

        //其他楼层开始时，创建随机事件
        public static void ResetLevelUp(this DiceMapNodeContainer self, int level, int guardenNum)
        {
            // Clear removes every entry, including level-0 match nodes. After it, only the new
            // level's Random-type nodes are recreated.
            self.Clear();

            DiceMapLevelConfig lvCfg = DiceMapLevelConfigCategory.Instance.Get(level);
            DiceMapLvInfo info = DiceMapHelper.Instance.GetMapInfo(lvCfg.Map);

            foreach (var node in info.Nodes)
            {
                if (node.Value.Type != (int)DiceMapNodeType.Random)
                {
                    continue;
                }

                self.CreateNode(level, node.Value.Index);
            }

            // guardenNum is 0 here, so the draw covers all random nodes. Guardians are added
            // afterwards, only onto nodes that ended up as Nothing.
            ResetFinishRound(self, info, lvCfg, 0);


            CreateGuarden(self, guardenNum, false);
        }

        //生成看门人
        public static List<long> CreateGuarden(this DiceMapNodeContainer self, int num = 1, bool add = true)
        {
            List<long> newGuardens = new List<long>();

            // A request for zero guardians returns an empty list without scanning.
            if (num == 0)
            {
                return newGuardens;
            }

            List<long> emptyNodes = new List<long>();

            //筛出随机事件节点
            foreach (DiceMapNodeEns one in self.Values)
            {
                //看门人不从此列表产出
                if (DiceMapNodeEns.GetLevel(one.IID) == 0)
                {
                    continue;
                }

                // Only non-level-0 nodes whose event is Nothing are candidates, so existing
                // guardians and real events are never overwritten.
                if (one.RandomEvent != (int)EventType.Nothing)
                {
                    continue;
                }

                emptyNodes.Add(one.IID);
            }

            //从空随机事件节点列表中随机选择 num 个节点生成看门人
            List<long> selects = RandomX.I.SelectItems(emptyNodes, num);

            // Each selected node becomes PutGuarden. The returned list holds the IIDs of exactly
            // these nodes.
            for (int i = 0; i < selects.Count; i++)
            {
                long guid = selects[i];
                DiceMapNodeEns node = self.GetNodeByIID(guid);
                node.RandomEvent = (int)EventType.PutGuarden;
            }

            return selects;
        }

        //生成看门人
        public static void CreateGuardenByIndex(this DiceMapNodeContainer self, List<int> ids, int level)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                DiceMapNodeEns node = self.GetNode(level, ids[i]);

                // Indices with no node at that level are skipped without error.
                if (node == null)
                {
                    continue;
                }

                node.RandomEvent = (int)EventType.PutGuarden;
            }
        }

        //获取看门人坐标
        public static List<int> ExportGuardenIndex(this DiceMapNodeContainer self)
        {
            // Collects the NodeIndex of every PutGuarden node outside level 0.
            // CreateGuardenByIndex accepts such a list, and ResetMatchMapData passes its indexList
            // to it with level 0.
            List<int> ids = new List<int>();

            foreach (DiceMapNodeEns one in self.Values)
            {
                if (DiceMapNodeEns.GetLevel(one.IID) == 0)
                {
                    continue;   //看门人特殊处理
                }
                if (one.RandomEvent != (int)EventType.PutGuarden)
                {
                    continue;
                }
                ids.Add(one.NodeIndex);
            }
            return ids;
        }

        //遭遇匹配，创建地图数据
        public static void ResetMatchMapData(
            this DiceMapNodeContainer self, 
            int oldLevel, 
            int level, 
            List<int> indexList, 
            int matchType,
            DData eventOccupationData)
        {
            //旧的匹配事件
            if (oldLevel > 0)
            {
                // When a previous match level exists, the level-0 entry for every node index of
                // the old map is removed. The key is built with RadixHelper.UID(GetIID(0, index)).
                DiceMapLevelConfig lvCfgOld = DiceMapLevelConfigCategory.Instance.Get(oldLevel);
                DiceMapLvInfo infoOld = DiceMapHelper.Instance.GetMapInfo(lvCfgOld.Map);

                foreach (var one in infoOld.Nodes)
                {
                    //匹配节点全部必须重置随机事件，防止有漏掉的
                    self.Remove(RadixHelper.UID(DiceMapNodeEns.GetIID(0, one.Value.Index)));                  
                }
            }

            //新的匹配事件
            DiceMapLevelConfig lvCfg = DiceMapLevelConfigCategory.Instance.Get(level);
            DiceMapLvInfo info = DiceMapHelper.Instance.GetMapInfo(lvCfg.Map);      //生成地图
            foreach (var one in info.Nodes)
            {
                // Index 0 is never given a match event type.
                if (one.Value.Index == 0)
                {
                    continue;
                }

                // Index 5 on level 1 is treated as a branch, and it is excluded from the
                // essential-event roll below.
                bool isBranch = level == 1 && one.Value.Index == 5;

                switch ((DiceMapNodeType)one.Value.Type)
                {
                    case DiceMapNodeType.Shop:
                    case DiceMapNodeType.Rush:
                    case DiceMapNodeType.Collect:
                    case DiceMapNodeType.RandomGo:
                    case DiceMapNodeType.Diamond:
                    case DiceMapNodeType.Match:
                    case DiceMapNodeType.MatchBroken:
                    {
                        // These node types keep whatever MatchEventType they already have.
                        continue;
                    }

                    //不可或缺的事件
                    case DiceMapNodeType.Box:
                    case DiceMapNodeType.Barracks:
                    case DiceMapNodeType.Mine:
                    case DiceMapNodeType.Mystery:
                    case DiceMapNodeType.Turntable:
                    case DiceMapNodeType.Pvp:
                    case DiceMapNodeType.Treasure:
                    case DiceMapNodeType.GuardenSite:
                    {
                        // An essential node is rolled only when its index string is absent from
                        // eventOccupationData, the match is DogeMatch and the node is not the
                        // branch.
                        if (eventOccupationData.ContainsKey(one.Value.Index.ToString()))
                        {
                            continue;
                        }

                        if (matchType != (int)EventType.DogeMatch)
                        {
                            continue;
                        }

                        if (isBranch)
                        {
                            continue;
                        }                       
                        
                        // A roll of 0–24 sets MatchEventType 1, 25–49 sets 2, and 50–99 leaves the
                        // value unchanged.
                        int value = RandomX.I.Next(0, 100);

                        //随机获取：不可或缺 / 50%：二选一 / 75%：三选一
                        if (value < 25)
                        {      
                            self.GetNode(0, one.Value.Index).MatchEventType = 1;
                        }
                        else if (value < 50)
                        {
                            self.GetNode(0, one.Value.Index).MatchEventType = 2;
                        }
                        
                        continue;
                    }

                    case DiceMapNodeType.Random:
                    {
                        // Random-type match nodes always reset MatchEventType to 0.
                        self.GetNode(0, one.Value.Index).MatchEventType = 0;
                        break;
                    }
                }
            }
         
            //生成一些看门人
            if(indexList != null && indexList.Count > 0)
            {
                // Guardians are placed before event assignment, so the loop below sees them as
                // PutGuarden and skips them.
                CreateGuardenByIndex(self, indexList, 0);
            }

            int count = info.RandomNodeCount;
            int[] randomCounts = lvCfg.RandomCount;
            int total = randomCounts[0] + randomCounts[1] + randomCounts[2] + randomCounts[3];

            if (info.RandomNodeCount < total)
            {
                Log.Error($"地图随机格子数量{info.RandomNodeCount}，小于随机事件数量{total}");
            }

            // The guardian count is taken out of the draw size, because guardian nodes never
            // consume an index in the loop.
            int guardenNum = indexList?.Count ?? 0;

            //生成随机事件上限坐标
            int[] randomEventIndexs;
            // For CrossMonster, the array holds node Index values that become TreasureDiamond.
            // With start 3, entries 0–10 are 3, 7, …, 43, and entries 11–13 come from Next(4,7),
            // Next(20,23) and Next(36,39).
            if (matchType == (int)EventType.CrossMonster)
            {
                int start = RandomX.I.Next(2, 5);
                int interval = 4;
                randomEventIndexs = new int[14];
                for (int i = 0; i < 11; ++i)
                {
                    randomEventIndexs[i] = start + i * interval;
                }
                randomEventIndexs[11] = RandomX.I.Next(start + 1, start + interval);
                randomEventIndexs[12] = RandomX.I.Next(start + 1 + 4 * interval, start + interval * 5);
                randomEventIndexs[13] = RandomX.I.Next(start + 1 + 8 * interval, start + interval * 9);
            }
            else
            {
                randomEventIndexs = RandomX.I.SelectNFromM(count - guardenNum, count - guardenNum);
            }

            //生成随机事件下标
            int index = 0;

            //对战分配随机事件
            List<long> matchPosIndex = new List<long>();

            //循环地图   初始化 / 重置格子上的事件
            foreach (DiceMapNodeEns one in self.Values)
            {
                // Only level-0 entries belong to the match map. Floor nodes in the same container
                // are ignored.
                if (one.Level != 0)
                {
                    continue;     //匹配的事件只有0级地图
                }

                one.SetDone(false);

                DiceMapNodeInfo node = info.GetNode(one.NodeIndex);

                // A container entry with no map info is logged and skipped. The loop then
                // continues with the remaining nodes.
                if (node == null)
                {
                    Log.Error($"***** 重要报错：节点信息无法找到 等级{level} 节点{one.NodeIndex} *****");
                    continue;   // 避免崩溃，不过可能数据缺失，没有 return
                }

                if (node.Type != (int)DiceMapNodeType.Random)
                {
                    continue;
                }

                if (one.RandomEvent == (int)EventType.PutGuarden)
                {
                    continue;     //看门人保持不变
                }

                // CrossMonster does not read the array by position, so randomIndex is unused
                // there. For the other match types, the value at the running index decides between
                // BlackShop and Nothing.
                int randomIndex = matchType == (int)EventType.CrossMonster ? 0 : randomEventIndexs[index];

                // 高原营地循环背后的点
                if (node.Index == 1)
                {
                    // The monster match types give every node a fixed node event and never add to
                    // matchPosIndex below. Node index 1 is added here so these types still have a
                    // candidate for the match.
                    if (matchType == (int)EventType.BoxMonster
                        || matchType == (int)EventType.ThroneMonster
                        || matchType == (int)EventType.BrokenMonster
                        || matchType == (int)EventType.CrossMonster)
                    {
                        matchPosIndex.Add(one.IID); //盒子/王座/碎片/宝石对战：无论是否生成随机事件，都出现对战
                    }
                }

                if (matchType == (int)EventType.BoxMonster)
                {
                    one.RandomEvent = (int)EventType.BoxMonsterNode;
                }
                else if (matchType == (int)EventType.ThroneMonster)
                {
                    one.RandomEvent = (int)EventType.ThroneMonsterNode;
                }
                else if (matchType == (int)EventType.BrokenMonster)
                {
                    one.RandomEvent = (int)EventType.BrokenMonsterNode;
                }
                else if (matchType == (int)EventType.CrossMonster)
                {
                    // A node whose Index appears in the drawn list gets TreasureDiamond, and every
                    // other node gets TreasureBoom.
                    if (ListHelper.Contains(randomEventIndexs, node.Index)) //宝藏特殊处理
                        one.RandomEvent = (int)EventType.TreasureDiamond;
                    else
                        one.RandomEvent = (int)EventType.TreasureBoom;
                }
                else if (randomIndex < randomCounts[0])      //生成黑市
                {
                    // Only randomCounts[0] is used on this path, so match maps get black shops or
                    // empty nodes and none of the other configured events.
                    one.RandomEvent = (int)EventType.BlackShop;
                }
                else
                {
                    one.RandomEvent = (int)EventType.Nothing;
                    // Nodes left empty become candidates for hosting the match event.
                    matchPosIndex.Add(one.IID);
                }
                index++;
            }

            //获取对战随机事件父节点IID
            DiceMapNodeEns parentNodeEns = self.GetNodeByIID(RandomX.I.SelectItem(matchPosIndex));
            // The chosen candidate's event is replaced by matchType itself. Its NodeIndex is
            // stored on the domain's DiceMapInfo.
            parentNodeEns.RandomEvent = matchType;
            self.Domain.DiceMapInfo.MatchPosIndex = parentNodeEns.NodeIndex;
        }

        public static void Awake(this DiceMapNodeContainer self)
        {
        }

        //大图，文字提示背景图，左上角编号的背景图
        //格式：xxx{&}xxx
        public static string GetImage(this DiceMapNodeInfo nodeInfo)
        {
            // The Image string has the form "image&prefab". For example, "a&b" gives "a", and a
            // string without '&' comes back whole.
            if (nodeInfo == null || nodeInfo.Image == null)
                return null;

            var ls = nodeInfo.Image.Split('&');
            if (ls.Length == 0)
            {
                return nodeInfo.Image;
            }
            return ls[0];
        }

        //预制名称
        public static string GetPrefab(this DiceMapNodeInfo nodeInfo)
        {
            if (nodeInfo == null || nodeInfo.Image == null)
                return null;

            // Returns the second '&' segment, so "a&b&c" gives "b". With no '&' there is no prefab
            // and the method returns null.
            var strs = nodeInfo.Image.Split('&');
            if (strs.Length > 1)
            {
                return strs[1];
            }

            return null;
        }

        /// <summary>
        /// Applies the same filter as ExportGuardenIndex, so the result equals the length of that
        /// method's list.
        /// </summary>
        public static int GuardenNum(this DiceMapNodeContainer self)
        {
            int num = 0;
            foreach (DiceMapNodeEns one in self.Values)
            {
                if (DiceMapNodeEns.GetLevel(one.IID) == 0)
                {
                    continue;   //看门人特殊处理
                }

                if (one.RandomEvent == (int)EventType.PutGuarden)
                {
                    num += 1;
                }
            }
            return num;
        }
    }
}
