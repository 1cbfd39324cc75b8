/*
 * Extension methods that run a cross-zone opponent matcher for the dice-map mode. Its state lives
 * in self.Data, which Init creates, so Init must finish before any other method here touches Data.
 * Gateway messages record each player's level. Match reads those levels, and the select command
 * raises per-player pick counts, which Match uses to filter opponents. MergeAsync folds other
 * zones' saved data into this zone, and OnDailyEvent resets the pick counts.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using ETModel;

namespace ETHotfix
{
    public static class ZoneDiceMapMatchComponentSystem
    {
        public static void Awake(this ZoneDiceMapMatchComponent self)
        {
            self.Load();
        }

        public static void Load(this ZoneDiceMapMatchComponent self)
        {
        }

        public static async ETTask Init(this ZoneDiceMapMatchComponent self)
        {
            self.Data = await GameplayDomain.Create<ZoneDiceMapMatch>();
        }

        public static async ETTask Unload(this ZoneDiceMapMatchComponent self)
        {

        }

        /// <summary>
        /// Walks every source zone in order and refreshes self.Data with that zone's stored domain
        /// data; a zone whose data comes back null is logged and skipped, so one failure does not
        /// stop the rest of the merge.
        /// </summary>
        public static async ETTask MergeAsync(this ZoneDiceMapMatchComponent self, CrossServerConfig target, IList<CrossServerConfig> sources)
        {
            // 合并数据
            Log.EventBlue($"战区 [{target.Id}] 开始执行 [迷城寻宝] 合并操作");
            foreach (CrossServerConfig source in sources)
            {
                DData data = await GameplaySystem.GetDomainAsync(SingleComponent<GameplayComponent>.Instance, source, "ZoneDiceMapMatch");
                if (data != null)
                {
                    self.Data.Refresh(data, true);
                }
                else
                {
                    Log.EventRed($"[迷城寻宝] 从战区 [{source.Id}] 合并数据失败");
                }
            }
        }

        public static async ETTask MSG_G2CS_ZONE_DICEMAP_UPDATE_PLAYER(this ZoneDiceMapMatchComponent self, DData args)
        {
            string playerGuid = args.QueryString("player");
            int score = args.QueryInt("score");
            // The reported score is stored directly as the player's level, overwriting any earlier
            // value.
            self.Data.PlayerLevel.SetLevel(playerGuid, score);
        }

        public static async ETTask<DData> CMD_G2CS_ZONE_DICEMAP_GET_MATCH(this ZoneDiceMapMatchComponent self, DData args)
        {
            string playerGuid = args.QueryString("player");
            DData lastData = args.QueryData("data");
            return await self.Match(playerGuid, lastData);
        }

        public static async ETTask<DData> CMD_G2CS_ZONE_DICEMAP_SELECT_MATCH(this ZoneDiceMapMatchComponent self, DData args)
        {
            string guid = args.QueryString("guid");

            // 分发请求
            DData result = await Api.Zone.SendDist(guid, 16001, new DData("guid", guid));

            // 查询对方外观
            DData figure = await Api.Figure.GetAsync(guid);
            // The target's appearance is attached to the distributed reply under the key "p6".
            result.Add("p6", figure.BuildFriendFigure());

            //计数
            self.Data.MatchCount.AddCount(guid);

            return result;
        }

        /// <summary>
        /// Returns up to 5 opponents in "data" (guid to level) and their figures in "fs". Step 1
        /// keeps players other than the caller who are absent from lastData, have a count below 3,
        /// and sit 1 to 3 levels above the caller, so a level-10 player gets levels 11 to 13.
        /// </summary>
        public static async ETTask<DData> Match(this ZoneDiceMapMatchComponent self, string playerGuid, DData lastData)
        {
            const int maxPlayerCount = 5;
            const int maxMatchedCount = 3;

            // 1. 组装数据

            // 获取玩家层数
            int playerLevel = self.Data.PlayerLevel.GetLevel(playerGuid);
            DData result = new DData();
            DData data = new DData();
            List<string> players = new List<string>();

            // step 1：筛选符合条件的数据 -- 比player 高1到3层的当前未选择过 的player
            foreach (var battle in self.Data.PlayerLevel)
            {
                if (battle.Key == playerGuid)
                {
                    continue;
                }
                if (lastData != null && lastData.ContainsKey(battle.Key))
                {
                    continue;
                }
                if (self.Data.MatchCount.GetCount(battle.Key) >= maxMatchedCount)
                {
                    continue;
                }
                if ((int)battle.Value > playerLevel + 3 || (int)battle.Value < playerLevel+1)
                {
                    continue;
                }

                players.Add(battle.Key);
            }

            // step 2: 随机 n 位 本次 获取的最多5个

            int length = Math.Min(players.Count, maxPlayerCount);
            // Picks length players at random from the filtered pool, capped at 5, and records each
            // one with its level.
            if (length > 0)
            {
                players = RandomX.I.SelectItems(players, length);
                foreach (string item in players)
                {
                    data.Add(item, self.Data.PlayerLevel.GetLevel(item));
                }
            }

            // step 3: 如果少于 n 位，则遍历所有随机补足

            players.Clear();
            // Fills the remaining slots from every other player with no level filter. Players
            // listed in lastData or at the count cap get the value 1, and all others get 100. For
            // example, 2 found in step 1 leaves lenSupp = 3.
            if (length < maxPlayerCount)
            {
                Dictionary<string, int> level = new Dictionary<string, int>();
                foreach (var battle in self.Data.PlayerLevel)
                {
                    if (battle.Key == playerGuid || data.ContainsKey(battle.Key))
                    {
                        continue;
                    }

                    if (lastData != null && lastData.ContainsKey(battle.Key))                            
                    {
                       level.Add(battle.Key, 1);                      
                    }
                    else if (self.Data.MatchCount.GetCount(battle.Key) >= maxMatchedCount)
                    {
                        level.Add(battle.Key, 1);                      
                    }
                    else
                    {
                        level.Add(battle.Key, 100);                        
                    }
                }

                int lenSupp = maxPlayerCount - length;
                // With more fallback candidates than open slots, picks lenSupp of them one at a
                // time through RandomX.I.Select. Otherwise it takes them all, which can still
                // return fewer than 5.
                if (level.Count > lenSupp)
                {
                    for (int i = 0; i < lenSupp; i++)
                    {
                        string player = RandomX.I.Select(level);
                        data.Add(player, self.Data.PlayerLevel.GetLevel(player));
                        // Removing the chosen player keeps it from being picked twice.
                        level.Remove(player);
                    }
                }
                else
                {
                    foreach (var item in level)
                    {
                        data.Add(item.Key, self.Data.PlayerLevel.GetLevel(item.Key));
                    }
                }
            }

            // 2. 附带形象
            DData figures = new DData();
            // Resolves figures for every chosen guid, so each figure entry is keyed by the same
            // guid as in data.
            await Api.Figure.ResolveAsync(data.Keys, (a, key, figure) => a.Set(key, figure.BuildFriendFigure()), figures);

            result.Add("fs", figures);
            result.Add("data", data);

            // 返回数据
            await ETTask.CompletedTask;
            return result;
        }

        public static async ETTask MSG_G2CS_ZONE_DICEMAP_FINISH_MATCH(this ZoneDiceMapMatchComponent self, DData args)
        {
            string playerGuid = args.QueryString("player");
            // Forwards the finish arguments unchanged to the named player as a
            // "ZoneDiceMapMatchFinish" push.
            Api.Player.Push(playerGuid, "ZoneDiceMapMatchFinish", args);
        }

        public static void OnDailyEvent(this ZoneDiceMapMatchComponent self)
        {
            // Counts are cleared only when present and non-empty, so a missing MatchCount is left
            // alone.
            if (self.Data.MatchCount == null || self.Data.MatchCount.Count == 0)
            {
                return;
            }

            self.Data.MatchCount.Clear();
        }
    }
}
