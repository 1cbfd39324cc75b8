/*
 * Keeps the in-memory set of players for PlayerComponent and handles their whole life on this
 * server. A role's data is loaded on demand through a shared task. Each player action is wrapped
 * by begin and end hooks that flush role data. Disconnected players are recycled through work
 * dispatched per actor id. Requests from peer servers for profile, team, power or attribute are
 * answered from a player fetched with GetOrLoad, notices and red packets are broadcast, and role
 * data can be imported from or exported to local files or object storage. Awake creates the load
 * task and scanner before Load binds the proxies, and Unload drains the player lock queue before
 * forcing every player to be flushed and removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayerComponentSystem
    {
        /// <summary>
        /// Polls the player coroutine lock queue every 500 until it is empty, logging how many
        /// remain each time, and only then forces a full recycle, so every queued player action
        /// finishes before any player is flushed and disposed.
        /// </summary>
        public static async ETTask Unload(this PlayerComponent self)
        {
            Log.EventYellow("等待用户队列全部处理完毕。");
            var queue = SingleEntity<CoroutineLockComponent>.Instance.Get(CoroutineLockType.Player);
            while (!queue.Empty)
            {
                Log.EventYellow($"仍有{queue.Count}个用户队列等待处理。");
                await TimerComponent.Instance.WaitAsync(500);
            }
            Log.EventYellow("用户队列已全部处理完毕。");
            await self.Recycle(true);
        }

        #region 服务端调用

        /// <summary>
        /// Loads are shared per guid, so concurrent requests for one role read its data once; the
        /// scan recycles idle players once a minute.
        /// </summary>
        public static void Awake(this PlayerComponent self)
        {
            // LoadFromRedis becomes the body of the shared task that LoadPlayer waits on; the key
            // passed to Wait reaches it as its guid argument.
            self.Task = ShareTask.Create(self.LoadFromRedis);
            // The first scan is delayed by a random value below 10000, and each run calls Scan,
            // which starts a non-forced recycle pass.
            self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 60, self.Scan, nameof(PlayerComponent));
            // Load also runs at creation, so proxies and push handlers are bound before any
            // request arrives.
            self.Load();
        }

        /// <summary>
        /// Binds the proxies of the model to this hotfix's methods, again after each reload, and
        /// takes this hotfix's push handlers (every IPushHandler class) by their names.
        /// </summary>
        public static void Load(this PlayerComponent self)
        {
            // The proxies and the scanner callback hold delegates into this hotfix code, so each
            // one is reassigned here to point at the current methods.
            self.LoadPlayerProxy = self.LoadPlayer;
            // The ?. skips rebinding when no scanner exists.
            self.Scanner?.Set(self.Scan);
            Player.BeginActionProxy = OnBeginAction;
            Player.EndActionProxy = OnEndAction;
            // Cleared first so handlers that no longer exist are dropped; if two handlers share a
            // Name, the one visited later replaces the earlier one.
            self.PushHandlers.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(IPushHandler)))
            {
                // Each handler type needs a public parameterless constructor for
                // Activator.CreateInstance.
                IPushHandler handler = (IPushHandler)Activator.CreateInstance(type);
                self.PushHandlers[handler.Name] = handler;
            }
        }

        /// <summary>
        /// Waits for the shared load keyed by actorId.UID(), then reads the map that LoadFromRedis
        /// fills; returns null when the role had no stored data, since nothing was added.
        /// </summary>
        private static async ETTask<Player> LoadPlayer(this PlayerComponent self, long actorId)
        {
            await self.Task.Wait(actorId.UID());

            if (self.Players.TryGetValue(actorId, out var player))
            {
                return player;
            }
            return null;
        }

        /// <summary>
        /// Reads the role's data from Database and on success creates a Player whose id is
        /// guid.UID(), storing it under its ActorId. Missing data only logs a warning, so waiters
        /// find no player instead of an exception.
        /// </summary>
        private static async ETTask LoadFromRedis(this PlayerComponent self, string guid)
        {
            var data = await Database.Instance.LoadRoleDataAsync(guid);
            if (data == null)
            {
                Log.Warning($"角色{guid}数据不存在。");
                return;
            }
            var player = ComponentFactory.CreateWithId<Player, DData>(guid.UID(), data);
            self.Players[player.ActorId] = player;
        }

        #endregion

        #region 玩家数据处理

        /*
         * 
         * 玩家数据的处理流程是先锁定角色，然后加载数据，处理角色数据，最后保存数据
         */

        static void OnBeginAction(Player player, bool isCmd)
        {
            // Marks the start of processing before the role updates; OnEndAction later calls
            // Role.EndProcess for actions that are not commands.
            player.BeginProcess();
            player.Role.Update();
        }

        /// <summary>
        /// Bag and mail are flushed first in both branches. For commands the role is flushed and
        /// any failure reaches the caller. For other actions EndProcess fills a fresh DData, a
        /// flush failure is only logged, and message 6 is sent with that DData either way, so the
        /// client gets the result even when saving fails.
        /// </summary>
        static async ETTask OnEndAction(Player player, bool isCmd)
        {
            var role = player.Role;
            role.FlushBagMail();
            if (isCmd)
            {
                await role.FlushAsync();
            }
            else
            {
                var data = new DData();
                role.EndProcess(data);
                try
                {
                    await role.FlushAsync();
                }
                catch (Exception e)
                {
                    player.LogError($"FlushAsync fail when do action, with log: {e}");
                }
                player.SendMessage(6, data);
            }
        }

        /// <summary>
        /// 发送服务器公告(需要通过聊天系统转发)
        /// </summary>
        public static void ServerHorn(this PlayerComponent self, HornType type, Func<Player, bool> matchFunc, params object[] args)
        {
            // Casts the enum and forwards to the int overload.
            self.ServerHorn((int)type, matchFunc, args);
        }

        #endregion

        #region 服务器通知

        /// <summary>
        /// 向客户端发送一个选择提示框
        /// </summary>
        /// <param name="self"></param>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="args"></param>
        public static void Confirm(this PlayerComponent self, int id, DData args, string content, params object[] msgArgs)
        {
            // Confirm and Option build the same four fields and differ only in message id: 501
            // here, 502 in Option.
            var data = new DData(4);
            data.Set("id", id);
            data.Set("data", args);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.Broadcast(501, data);
        }

        /// <summary>
        /// 向客户端发送一个确认提示框
        /// </summary>
        /// <param name="self"></param>
        /// <param name="content"></param>
        /// <param name="args"></param>
        public static void Option(this PlayerComponent self, int id, DData args, string content, params object[] msgArgs)
        {
            var data = new DData(4);
            data.Set("id", id);
            data.Set("data", args);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.Broadcast(502, data);
        }

        /// <summary>
        /// 向客户端发送一个上方提示
        /// </summary>
        /// <param name="self"></param>
        /// <param name="content"></param>
        public static void Notice(this PlayerComponent self, string content, params object[] msgArgs)
        {
            // A notice carries only content and args, sent as message 503.
            var data = new DData(2);
            data.Set("content", content);
            data.Set("args", msgArgs);
            self.Broadcast(503, data);
        }

        #endregion

        #region 玩家数据清产

        /// <summary>
        /// Connected players are left alone. Otherwise the recycle is queued through Dispatch under
        /// the actor id and not awaited; DoRecycleInactive checks again once it runs, because the
        /// player may have been removed or may have reconnected while queued.
        /// </summary>
        static void RecycleIfInactive(this PlayerComponent self, Player player, bool flush)
        {
            if (player.IsConnected)
            {
                return;
            }
            var actorId = player.ActorId;
            self.Dispatch(actorId, () => DoRecycleInactive(self, actorId, flush), "RecycleIfInactive", 10000).Coroutine();
        }

        static async ETTask DoRecycleInactive(this PlayerComponent self, long actorId, bool flush)
        {
            // Looked up again inside the dispatched work; a player already removed ends the call.
            var player = self.Get(actorId);
            if (player == null)
            {
                return;
            }
            if (!player.IsConnected)
            {
                await self.DoRecycle(player, flush);
            }
        }

        /// <summary>
        /// 强制回收
        /// </summary>
        /// <param name="self"></param>
        /// <param name="actorId"></param>
        public static ETTask Recycle(this PlayerComponent self, long actorId, bool flush = true)
        {
            // Queues the recycle through Dispatch under the actor id, the same path every
            // per-player recycle in this class takes; the returned task completes when it has run.
            return self.Dispatch(actorId, () => DoRecycle(self, actorId, flush), "Recycle", 10000);
        }

        static async ETTask DoRecycle(this PlayerComponent self, long actorId, bool flush)
        {
            var player = self.Get(actorId);
            if (player == null)
            {
                return;
            }
            await self.DoRecycle(player, flush);
        }

        /// <summary>
        /// 强制回收
        /// </summary>
        /// <param name="self"></param>
        /// <param name="player"></param>
        public static ETTask Recycle(this PlayerComponent self, Player player, bool flush = true)
        {
            // Skips Dispatch and the lookup: the given player is flushed when asked and removed at
            // once.
            return self.DoRecycle(player, flush);
        }

        static void Scan(this PlayerComponent self)
        {
            // Not awaited; a non-forced pass only picks disconnected players whose last heartbeat
            // is older than RecyclePeriod.
            self.DoRecycle(false).Coroutine();
        }

        /// <summary>
        /// 强制回收
        /// </summary>
        /// <param name="self"></param>
        /// <param name="force"></param>
        public static async ETTask Recycle(this PlayerComponent self, bool force)
        {
            Log.EventYellow("等待用户数据全部保存。");
            // Each pass handles the players present when it started, and passes repeat until the
            // map is empty, so players that appear during a pass are taken by a later one.
            while (self.Players.Count > 0)
            {
                await self.DoRecycle(force);
            }
            Log.EventYellow("用户数据已全部保存完毕。");
        }

        /// <summary>
        /// One pass takes GetAll as a snapshot and reads the clock once, so every check in the pass
        /// compares against the same now. It queues a dispatched recycle for each candidate and
        /// awaits them all through MultiTask, which the using block then disposes.
        /// </summary>
        static async ETTask DoRecycle(this PlayerComponent self, bool force)
        {
            var players = self.GetAll();
            var now = DateMgr.Game.Now;
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var player in players)
                {
                    if (self.CheckRecycle(player, now, force))
                    {
                        var actorId = player.ActorId;
                        task.Add(self.Dispatch(actorId, () => DoRecycle(self, actorId, now, force), "DoRecycle", 10000));
                    }
                }
                await task.Run();
            }
        }

        /// <summary>
        /// force overrides every other rule. Otherwise a connected player is kept, and a
        /// disconnected one is kept until RecyclePeriod has passed since its last heartbeat. With
        /// LastHeartBeatTime 1000 and RecyclePeriod 600, now 1500 keeps it (1600 &gt; 1500) and now
        /// 1600 or 1700 recycles it, since the test is strict.
        /// </summary>
        static bool CheckRecycle(this PlayerComponent self, Player player, long now, bool force)
        {
            if (force)
            {
                return true;
            }
            if (player.IsConnected)
            {
                return false;
            }
            if (player.LastHeartBeatTime + self.RecyclePeriod > now)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs CheckRecycle again with the pass's now inside the dispatched work, because the
        /// player may have reconnected or been removed since the snapshot. This path always
        /// flushes, even in a non-forced scan.
        /// </summary>
        static async ETTask DoRecycle(this PlayerComponent self, long actorId, long now, bool force)
        {
            var player = self.Get(actorId);
            if (player == null)
            {
                return;
            }
            if (!self.CheckRecycle(player, now, force))
            {
                return;
            }
            await self.DoRecycle(player, true);
        }

        /// <summary>
        /// Flushing comes before removal; if FlushAsync throws, Remove and Dispose are not reached
        /// and the player stays in Players.
        /// </summary>
        static async ETTask DoRecycle(this PlayerComponent self, Player player, bool flush)
        {
            if (flush)
            {
                await player.Role.FlushAsync();
            }
            self.Remove(player);
            player.Dispose();
        }

        #endregion


        #region Game(Player) => (Game|User) 运行时请求接口

        /// <summary>
        /// 获取角色指定类型的阵容
        /// </summary>
        public static async ETTask<DData> GetPlayerTeam(this PlayerComponent self, long actorId, TeamType teamType)
        {
            // A missing player is answered with null here, 0 from GetPlayerTeamPower and null from
            // GetPlayerSimpleTeam.
            var player = await self.GetOrLoad(actorId);
            if (player == null)
            {
                return null;
            }
            return player.GetTeamDb(teamType);
        }

        public static async ETTask<long> GetPlayerTeamPower(this PlayerComponent self, long actorId, TeamType teamType)
        {
            var player = await self.GetOrLoad(actorId);
            if (player == null)
            {
                return 0;
            }
            // A missing team of that type yields 0 through ?. and ??.
            return player.GetTeam(teamType)?.Power ?? 0;
        }

        public static async ETTask<DData> GetPlayerSimpleTeam(this PlayerComponent self, long actorId, TeamType teamType)
        {
            var player = await self.GetOrLoad(actorId);
            if (player == null)
            {
                return null;
            }
            return player.GetSimpleTeamDb(teamType);
        }

        #endregion

        #region 查询角色消息处理

        /// <summary>
        /// type picks one section. An unknown type returns an empty DData, not an error, while a
        /// missing player returns the common Data_Error response. Only the profile section awaits
        /// further lookups.
        /// </summary>
        public static async ETTask<DData> QueryPlayerInfo(this PlayerComponent self, long actorId, int type)
        {
            var player = await self.GetOrLoad(actorId);
            if (player == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var role = player.Role;
            var result = new DData();
            switch (type)
            {
                case 0: //基础信息
                    await QueryProfile(role, result);
                    break;
                case 1: //阵容信息
                    QueryTeam(role, result);
                    break;
                case 2: //收藏
                    QueryCollection(role, result);
                    break;
                case 3: //造型
                    QueryShape(role, result);
                    break;
                case 4: //主形象
                    QueryMainShape(role, result);
                    break;
                case 5: //神器
                    QueryRelic(role, result);
                    break;
                case 6: //生肖
                    QueryZodiac(role, result);
                    break;
                case 7: //联盟
                    QueryLegion(role, result);
                    break;
                case 8: //PVP阵容
                    QueryTeamPVP(role, result);
                    break;
                case 9://通用竞技场
                    QueryCompareTeam(role, result);
                    break;
            }
            return result;
        }

        public static async ETTask<List<RankRecord>> QueryZonePlayersByPower(this PlayerComponent self, long start, long end, string exceptGuid = null, int count = 0)
        {
            // Reads board 1001 for entries whose score lies between start and end. The results are
            // used only when they come back as a non-empty RankRecord array; otherwise an empty
            // list is returned.
            IEnumerable<IRankEntry> ret = await Api.Rank.QueryByScoreAsync(1001, start, end, 0, false);
            List<RankRecord> records = new List<RankRecord>();
            if(ret != null)
            {
                if(ret is RankRecord[] rankRecords && rankRecords.Length > 0)
                {
                    foreach (var rankRecord in rankRecords)
                    {
                        // Entries whose Guid equals exceptGuid are dropped; with exceptGuid null,
                        // only records with a null Guid are dropped.
                        if (rankRecord.Guid == exceptGuid) continue;
                        records.Add(rankRecord);
                    }
                    // With count above 0 the list is cut to a random subset: for 8 records and
                    // count 3, SelectNFromM(8, 3) yields three indexes and those records are kept.
                    // A count of 0 or less keeps them all. Out-of-range indexes and null entries
                    // are skipped, so the result can be shorter than resultCount.
                    if(count > 0 && records.Count > 0)
                    {
                        List<RankRecord> result = new List<RankRecord>();
                        var resultCount = Math.Min(records.Count, count);
                        var selects = RandomX.I.SelectNFromM(records.Count, resultCount);
                        for (int i = 0; i < selects.Length; i++)
                        {
                            if (records.Count > selects[i])
                            {
                                var element = records[selects[i]];
                                if(element != null)
                                {
                                    result.Add(element);
                                }
                            }
                        }
                        records = result;
                    }
                }
            }
            return records;
        }

        /// <summary>
        /// Requests at most one random record and returns it, or null when the range holds none
        /// besides exceptGuid; it goes through the PlayerComponent singleton, not self.
        /// </summary>
        public static async ETTask<RankRecord> QueryZonePlayerByPower(this PlayerComponent self, long start, long end, string exceptGuid = null)
        {
            RankRecord playRecord = null;
            var players = await SingleComponent<PlayerComponent>.Instance.QueryZonePlayersByPower(start, end, exceptGuid, 1);
            if (players.Count > 0)
            {
                int ran = RandomX.I.Next(players.Count);
                playRecord = players[ran];
            }
            return playRecord;
        }

        /// <summary>
        /// Builds the Basic section from several parts. These are the profile unlock flags picked
        /// by the given mask, a slimmed figure, legion name and icon, tower level, the index on
        /// board 9, the normal team with slot flags, and duel state.
        /// </summary>
        static async ETTask QueryProfile(Role role, DData result)
        {
            var profile = role.Profile;
            var data = new DData();
            PlayerProfile.UnlockFlagValue.Dump(profile, 0x0000_00A3, data);
            //人物造型
            data.Set("figure", SimplifyFigure(role.Figure.GetReadOnlyData()));
            //联盟信息
            if (!string.IsNullOrEmpty(role.Legion.Guid))
            {
                // The legion lookup can yield null, and then no legion key is written.
                var legion = await SingleComponent<LegionComponent>.Instance.GetZoneLegionAsync(role.Legion.Guid);
                if (legion != null)
                {
                    data.Set("legion", new DData("name", legion.Name, "icon", legion.Icon));
                }
            }
            //爬塔层数
            data.Set("tower", profile.TowerLevel);
            //天梯排名
            var ladder = await Api.Rank.QueryIndexAsync(9, role.Guid, 0);
            data.Set("ladder", ladder);
            //阵容信息
            var team = new DData();
            // Slot flags and the normal team's display export go into the same team DData.
            PlayerProfile.SlotFlagValue.Dump(role.Profile, 0x0000_2710, team);
            role.GetTeam(TeamType.Normal).ExportForShow(team);
            data.Set("team", team);
            //玩家状态
            data.Set("state", profile.DuelState);
            result.Set("Basic", data);
        }

        static void QueryTeam(Role role, DData result)
        {
            // Adds the role name next to the normal team data under Team.
            var data = role.Player.GetTeamDb(TeamType.Normal);
            data.Set("Name", role.Name);
            result.Set("Team", data);
        }

        static void QueryTeamPVP(Role role, DData result)
        {
            // Uses the same Team key as QueryTeam, plus a show entry built from slot flags and the
            // PVP team's display export.
            var data = role.Player.GetTeamDb(TeamType.PVP);
            data.Set("Name", role.Name);
            var team1 = new DData();
            PlayerProfile.SlotFlagValue.Dump(role.Profile, 0x0000_2710, team1);
            role.GetTeam(TeamType.PVP).ExportForShow(team1);
            data.Set("show", team1);
            result.Set("Team", data);
        }

        static void QueryCompareTeam(Role role, DData result)
        {
            // Answers query type 9 with the compare-team data of the normal team.
            var data = role.Player.GetCompareTeamDb(TeamType.Normal);
            data.Set("Name", role.Name);
            result.Set("Team", data);
        }

        static void QueryTeamByType(Role role, DData result, TeamType type)
        {
            // Same as QueryTeam, for whatever team type is given.
            var data = role.Player.GetTeamDb(type);
            data.Set("Name", role.Name);
            result.Set("Team", data);
        }

        static void QueryCollection(Role role, DData result)
        {
            //载入宝物信息
            var relics = new DData();
            // Only active collection entries are listed, keyed by their Index. The overall collect
            // value and a record dump built from fixed arguments go beside them under items.
            foreach (CollectionEns item in role.Collections.Values)
            {
                if (item.IsActive)
                {
                    relics.Set(item.Index, item.GetReadOnlyData());
                }
            }
            //宝物总收集情况
            var items = new DData();
            items.Set("collect", role.Profile.CollectValue);
            items.Set("datas", relics);
            items.Set("attribs", role.DumpRecord(
                1501, 
                73, 
                1));
            result.Set("items", items);
        }

        private static void QueryShape(Role role, DData result)
        {
            var shape = new DData();
            shape.Set("level", role.Level);
            shape.Set("aLevel", role.Profile.ArtisanLevel);
            shape.Set("shape", role.Figure.Shape);
            shape.Set("datas", role.ShapeContainer.GetReadOnlyData());

            var skills = new DData();
            // Every configured shape skill is checked, and only those with a level above 0 are
            // kept, keyed by the skill's UID().
            foreach (var value in ShapesConfigCategory.Instance.Skills)
            {
                var skill = role.Player.GetShapeSkillLevel(value);
                if (skill > 0)
                {
                    skills.Add(value.UID(), skill);
                }
            }
            shape.Set("skills", skills);

            result.Set("Shape", shape);
        }

        private static void QueryMainShape(Role role, DData result)
        {
            var mainShape = new DData();
            var shape = role.Figure.Shape;
            // A role with shape 0 is reported as shape 100. The id is set even when the container
            // has no entry for it, and then data is left out.
            if(shape == 0)
            {
                shape = 100;
            }
            var shapeEns = role.ShapeContainer.Get(shape);
            mainShape.Set("id", shape);
            if(shapeEns != null)
            {
                var data = new DData(shapeEns.GetDData());
                // Skill levels cover only non-zero slots; sklv is omitted when GetSkillSlots
                // returns null.
                var skillSlots = role.Player.GetSkillSlots(SkillGroup.Shape);
                if (skillSlots != null)
                {
                    var skillLevels = new DData();
                    foreach (var skill in skillSlots)
                    {
                        if (skill > 0)
                        {
                            skillLevels.Set(skill.UID(), role.Player.GetShapeSkillLevel(skill));
                        }
                    }
                    data.Set("sklv", skillLevels);
                }
                mainShape.Set("data", data);
            }
            result.Set("MainShape", mainShape);
        }

        static void QueryRelic(Role role, DData result)
        {
            var relic = new DData();
            relic.Set("datas", role.Relics.GetReadOnlyData());
            result.Set("Relic", relic);
        }

        static void QueryZodiac(Role role, DData result)
        {
            result.Set("Zodiac", role.Zodiac.GetReadOnlyData());
        }

        static void QueryLegion(Role role, DData result)
        {
            // Roles without a legion guid get no legion key at all.
            if (!string.IsNullOrEmpty(role.Legion.Guid))
            {
                result.Set("legion", new DData("guid", role.Legion.Guid));
            }
        }

        #endregion

        #region 服务器推送

        /// <summary>
        /// 服务器上游通知
        /// </summary>
        /// <param name="self"></param>
        /// <param name="actorId"></param>
        /// <param name="content"></param>
        /// <param name="args"></param>
        public static void SendNotice(this PlayerComponent self, long actorId, string content, params object[] msgArgs)
        {
            // Only players already in Players are reached; an unknown actor id is ignored without
            // loading and without error.
            if (self.Players.TryGetValue(actorId, out var player))
            {
                player.Notice(content, msgArgs);
            }
        }
        /// <summary>
        /// 服务器上游通知
        /// </summary>
        /// <param name="self"></param>
        /// <param name="actorId"></param>
        /// <param name="content"></param>
        /// <param name="args"></param>
        public static void SendConfirm(this PlayerComponent self, long actorId, string content, params object[] msgArgs)
        {
            // Overload without id or data, used by MSG_G2G_ROLE_CONFIRM when id is 0 or below.
            if (self.Players.TryGetValue(actorId, out var player))
            {
                player.Confirm(content, msgArgs);
            }
        }

        /// <summary>
        /// 服务器上游通知
        /// </summary>
        /// <param name="self"></param>
        /// <param name="actorId"></param>
        /// <param name="content"></param>
        /// <param name="args"></param>
        public static void SendConfirm(this PlayerComponent self, long actorId, int id, DData args, string content, params object[] msgArgs)
        {
            if (self.Players.TryGetValue(actorId, out var player))
            {
                player.Confirm(id, args, content, msgArgs);
            }
        }

        public static void SendOption(this PlayerComponent self, long actorId, int id, DData args, string content, params object[] msgArgs)
        {
            if (self.Players.TryGetValue(actorId, out var player))
            {
                player.Option(id, args, content, msgArgs);
            }
        }

        #endregion

        #region 查询角色属性

        public static async ETTask<int> GetPlayerAttrAsync(this PlayerComponent self, long actorId, int attrKey)
        {
            // Unknown attribute keys are rejected before the player is loaded. Both that case and
            // a missing player return 0, the same as a real value of 0.
            if (PlayerAttrConfigCategory.Instance.Get(attrKey) == null)
            {
                return 0;
            }
            var player = await self.GetOrLoad(actorId);
            if (player == null)
            {
                return 0;
            }
            return player.ProfitData.GetValueAsInt(attrKey);
        }
        #endregion

        #region CMD过程

        /// <summary>
        /// Takes actorId and type from args and returns the role-info call of Api.Player.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> CMD_PLAYER_QUERY_INFO(this PlayerComponent self, Role role, DData args)
        {
            //单服查询
            return Api.Player.GetRoleInfoAsync(
                args.QueryLong("actorId"),
                args.QueryInt("type"));
        }

        #endregion

        #region 服务端广播

        /// <summary>
        /// Peer-server form of the query: the id comes under key role, not actorId, and
        /// QueryPlayerInfo answers it on this server.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> CMD_G2G_QUERY_PALYER(this PlayerComponent self, DData args)
        {
            //广播查询
            return self.QueryPlayerInfo(
                args.QueryLong("role"),
                args.QueryInt("type"));
        }

        public static async ETTask MSG_G2G_PLAYER_PUSH(this PlayerComponent self, DData args)
        {
            self.Push(args.QueryString("role"), args.QueryString("type"), args.QueryData("args"));
        }

        /// <summary>
        /// These MSG_ handlers return nothing to the sender; each reads its keys from args and
        /// forwards them, and the notice, confirm and option paths do nothing for players not in
        /// memory.
        /// </summary>
        public static async ETTask MSG_G2G_ROLE_MESSAGE(this PlayerComponent self, DData args)
        {
            self.Send(
                args.QueryLong("role"),
                args.QueryUShort("id"),
                args.QueryData("data"));
        }

        public static async ETTask MSG_G2G_ROLE_NOTICE(this PlayerComponent self, DData args)
        {
            self.SendNotice(
                args.QueryLong("role"),
                args.QueryString("content"),
                args.QueryArray<object>("list"));
        }

        public static async ETTask MSG_G2G_ROLE_CONFIRM(this PlayerComponent self, DData args)
        {
            // An id of 0 or below selects the plain confirm without data; a positive id sends the
            // id and the data DData with it.
            var id = args.QueryInt("id");
            if (id <= 0)
            {
                self.SendConfirm(
                    args.QueryLong("role"),
                    args.QueryString("content"),
                    args.QueryArray<object>("list"));
            }
            else
            {
                self.SendConfirm(
                    args.QueryLong("role"),
                    id,
                    args.QueryData("data"),
                    args.QueryString("content"),
                    args.QueryArray<object>("list"));
            }
        }

        public static async ETTask MSG_G2G_ROLE_OPTION(this PlayerComponent self, DData args)
        {
            self.SendOption(
                args.QueryLong("role"),
                args.QueryInt("id"),
                args.QueryData("data"),
                args.QueryString("content"),
                args.QueryArray<object>("list"));
        }

        public static async ETTask MSG_G2G_HORN_ROLE(this PlayerComponent self, DData args)
        {
            // The ?. ignores roles that are not in memory.
            var player = self.Get(args.QueryLong("role"));
            player?.Horn(args.QueryInt("type"), args.QueryArray<object>("list"));
        }

        public static async ETTask MSG_G2G_HORN_SERVER(this PlayerComponent self, DData args)
        {
            HornHelper.ServerHorn(args.QueryEnum<HornType>("type"), args.QueryArray<object>("list"));
        }

        public static async ETTask<DData> CMD_G2G_ROLE_TEAM(this PlayerComponent self, DData args)
        {
            // Each CMD_G2G_ROLE_ reply wraps its value under one key: data for the team, power and
            // value in the next two.
            var data = await self.GetPlayerTeam(args.QueryLong("role"), args.QueryEnum<TeamType>("type"));
            return new DData("data", data);
        }

        public static async ETTask<DData> CMD_G2G_ROLE_TEAM_POWER(this PlayerComponent self, DData args)
        {
            var data = await self.GetPlayerTeamPower(args.QueryLong("role"), args.QueryEnum<TeamType>("type"));
            return new DData("power", data);
        }

        public static async ETTask<DData> CMD_G2G_ROLE_ATTRIB(this PlayerComponent self, DData args)
        {
            var data = await self.GetPlayerAttrAsync(args.QueryLong("role"), args.QueryInt("key"));
            return new DData("value", data);
        }
        #endregion
        #region 红包推送

        public static void ServerRedPacket(this PlayerComponent self, int type, DData args)
        {
            // Wraps the caller's args with the type, a fresh id from IdGenerater and the game
            // time, and broadcasts with no matchFunc.
            var data = new DData(4);
            data.Set("type", type);
            data.Set("data", args);
            data.Set("id", IdGenerater.GenerateId());
            data.Set("time", DateMgr.Game.Now);
            self.ServerRedPacket(data);
        }

        public static void ServerRedPacket(this PlayerComponent self, int type, Func<Player, bool> matchFunc, DData args)
        {
            // Same envelope, but matchFunc is passed on to Broadcast.
            var data = new DData(4);
            data.Set("type", type);
            data.Set("data", args);
            data.Set("id", IdGenerater.GenerateId());
            data.Set("time", DateMgr.Game.Now);
            self.ServerRedPacket(data, matchFunc);
        }

        public static void ServerRedPacket(this PlayerComponent self, DData data, Func<Player, bool> matchFunc = null)
        {
            // All red packets go out as message 1200.
            self.Broadcast(1200, data, matchFunc);
        }
        #endregion


        #region 导入导出角色数据

        /// <summary>
        /// Failures come back as text, not exceptions: a missing file gives its own message, and a
        /// non-null result from RoleSystem.ImportRole is returned as is, while null leads to the
        /// success text.
        /// </summary>
        public static async ETTask<string> ImportRole(this PlayerComponent self, string guid, string fileName)
        {
            // The name is resolved through GetRoleFile with .txt, the same call ExportRole writes
            // with, so a guid exported there can be imported by passing it as fileName.
            var file = App.Options.GetRoleFile(fileName, ".txt");
            if (!File.Exists(file))
            {
                return $"Can't find export file {file}";
            }
            var txt = await File.ReadAllTextAsync(file);
            var data = DData.RestoreJson(txt);
            //先踢下线
            await SingleComponent<LoginComponent>.Instance.Kickout(guid.UID());
            //覆盖角色数据
            var result = await RoleSystem.ImportRole(guid, data);
            if (result != null)
            {
                return result;
            }
            return $"Success import role data {file} to role({guid})";
        }

        public static async ETTask<string> ExportRole(this PlayerComponent self, string guid)
        {
            // Reads stored data straight from Database, not from a player in memory;
            // File.WriteAllTextAsync replaces any earlier export of the same guid.
            var data = await Database.Instance.LoadRoleDataAsync(guid);
            //保存角色数据
            var file = App.Options.GetRoleFile(guid, ".txt");
            await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(data, true));
            return $"Success export role({guid}) data to {file}";
        }

        public static async ETTask<string> ImportRoleCos(
            this PlayerComponent self,
            string guid,
            string fromGuid,
            string prompt = null)
        {
            // Refused outside test mode before anything is downloaded.
            if (!App.Options.IsTestMode)
            {
                return "This command is only allowed in test mode";
            }
            // Folder, credentials and signing expiry come from the role COS config; without a
            // config the expiry passed to signing is 600.
            var fixedConfig = TencentCosHelper.GetRoleCosConfig();
            var sourceFolder = TencentCosHelper.ResolveFolderUrl(fixedConfig);
            if (string.IsNullOrWhiteSpace(sourceFolder))
            {
                return "cosFolder is empty and fixed COS config folder is not available";
            }
            // The object is named after fromGuid, so data of one role can be imported into a
            // different role guid.
            var sourceFile = $"{fromGuid}.txt";
            var objectUrl = TencentCosHelper.BuildObjectUrl(sourceFolder, sourceFile);
            var authorization = TencentCosHelper.BuildAuthorization(
                HttpMethod.Get.Method,
                objectUrl,
                fixedConfig?.SecretId,
                fixedConfig?.SecretKey,
                fixedConfig?.SignExpireSeconds ?? 600);
            string text;
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, objectUrl);
                // The Authorization and security token headers are added only when non-blank, and
                // TryAddWithoutValidation does not check their format.
                if (!string.IsNullOrWhiteSpace(authorization))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authorization);
                }
                if (!string.IsNullOrWhiteSpace(fixedConfig?.SessionToken))
                {
                    request.Headers.TryAddWithoutValidation("x-cos-security-token", fixedConfig.SessionToken);
                }
                using var response = await HttpH.Client.SendAsync(request);
                // A non-success status returns the code, reason and body as the message, and any
                // exception in the request is turned into a message too.
                if (!response.IsSuccessStatusCode)
                {
                    var body = await response.Content.ReadAsStringAsync();
                    return $"Fail download role data from COS: {(int)response.StatusCode} {response.ReasonPhrase} {body}";
                }
                text = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                return $"Fail download role data from COS: {ex.Message}";
            }
            // Empty objects and unparsable JSON stop the import before the kickout, so the live
            // role is untouched.
            if (string.IsNullOrWhiteSpace(text))
            {
                return $"COS object is empty: {objectUrl}";
            }
            var data = DData.RestoreJson(text);
            if (data == null)
            {
                return $"Fail parse role data json from COS object: {objectUrl}";
            }
            //先踢下线
            await SingleComponent<LoginComponent>.Instance.Kickout(guid.UID(), prompt);
            //覆盖角色数据
            var result = await RoleSystem.ImportRole(guid, data);
            if (result != null)
            {
                return result;
            }
            return $"Success import role data from COS({objectUrl}) to role({guid})";
        }

        public static async ETTask<string> ExportRoleCos(this PlayerComponent self, string guid)
        {
            // Works as the reverse of ImportRoleCos: the stored data of guid is serialized to JSON
            // and sent by PUT as guid.txt into the configured folder. It adds the same optional
            // headers and turns failures into messages the same way.
            var fixedConfig = TencentCosHelper.GetRoleCosConfig();
            var targetFolder = TencentCosHelper.ResolveFolderUrl(fixedConfig);
            if (string.IsNullOrWhiteSpace(targetFolder))
            {
                return "cosFolder is empty and fixed COS config folder is not available";
            }
            var data = await Database.Instance.LoadRoleDataAsync(guid);
            if (data == null)
            {
                return $"Can't find role data of {guid}";
            }
            // TrimStart removes leading slashes, so the object name never starts with one.
            var targetFile = $"{guid}.txt".TrimStart('/');
            var objectUrl = TencentCosHelper.BuildObjectUrl(targetFolder, targetFile);
            var text = Serializer.JsonText.Serialize(data, true);
            // Signs with the PUT method, matching the request built below.
            var authorization = TencentCosHelper.BuildAuthorizationDebug(
                HttpMethod.Put.Method,
                objectUrl,
                fixedConfig?.SecretId,
                fixedConfig?.SecretKey,
                fixedConfig?.SignExpireSeconds ?? 600,
                out var cosId,
                out var signedHeaders,
                out var sourceString,
                out var stringToSign);
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Put, objectUrl)
                {
                    Content = new StringContent(text, Encoding.UTF8, "application/json")
                };
                if (!string.IsNullOrWhiteSpace(authorization))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authorization);
                }
                if (!string.IsNullOrWhiteSpace(fixedConfig?.SessionToken))
                {
                    request.Headers.TryAddWithoutValidation("x-cos-security-token", fixedConfig.SessionToken);
                }
                using var response = await HttpH.Client.SendAsync(request);
                if (!response.IsSuccessStatusCode)
                {
                    var body = await response.Content.ReadAsStringAsync();
                    return $"Fail export role({guid}) to COS: {(int)response.StatusCode} {response.ReasonPhrase} {body}";
                }
                return $"Success export role({guid}) data to COS: {objectUrl}";
            }
            catch (Exception ex)
            {
                return $"Fail export role({guid}) to COS: {ex.Message}";
            }
        }

        /// <summary>
        /// Copies ten fixed keys of the figure into a new DData and drops the rest; a key missing
        /// from figure is set to whatever Query returns for it.
        /// </summary>
        internal static DData SimplifyFigure(DData figure)
        {
            //瘦身人物造型
            var data = new DData(9);
            data.Set("n", figure.Query("n"));
            data.Set("lv", figure.Query("lv"));
            data.Set("mpw", figure.Query("mpw"));
            data.Set("ic", figure.Query("ic"));
            data.Set("hf", figure.Query("hf"));
            data.Set("lont", figure.Query("lont"));
            data.Set("loft", figure.Query("loft"));
            data.Set("dist", figure.Query("dist"));
            data.Set("tl", figure.Query("tl"));
            data.Set("tlv", figure.Query("tlv"));
            return data;
        }
        #endregion
    }
}
