/*
 * Manages the game server's world domain held by GameWorldComponent. Init creates it and
 * reconciles the open-server time with App. LateUpdate broadcasts pending changes, flushes the
 * domain and starts a save whenever the world is dirty, and Unload awaits a final save. Role and
 * GameWorld extensions read or change world state: registration counts, chapter pass flags,
 * yesterday's ladder entries and trial tower caps. Messages from the central service refresh the
 * world in place and are dropped before Init has set World.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class GameWorldSystem
    {
        public static async ETTask Init(this GameWorldComponent self)
        {
            // Every later line reads World.Misc, so this await must finish before the world is
            // used; World stays null until then, which the null checks in LateUpdate and the
            // handlers account for.
            self.World = await ServerDomain.Create<GameWorld>();

            // 刷新服务器开服时间
            long time = self.World.Misc.OpenServerTime;
            // A stored time of zero or less leaves App's open time as it is; either way the copy
            // below puts App.OpenTime into Game, so Game follows the stored time when one exists
            // and App's own value otherwise.
            if (time > 0)
            {
                App.SetOpenTime(time);
            }
            // 版本号检测
            if (self.World.Misc.DataVersion != 1)
            {
                self.World.Misc.DataVersion = 1;
            }
            self.World.Game.OpenTime = App.OpenTime;
            Log.EventYellow($"当前服务器开服时间为：{DateMgr.Game.GetTimeDesc(App.OpenDayTime)}");
        }

        /// <summary>
        /// 保存世界平台(卸载)
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static async ETTask Unload(this GameWorldComponent self)
        {
            Log.EventYellow($"等待保存游戏服数据。");
            // Awaits the store directly, unlike Save, which is fire-and-forget and skips locked
            // domains, so the second log line only appears after the write has finished.
            await self.RecycleAsync();
            Log.EventYellow($"游戏服数据保存完毕。");
        }
        /// <summary>
        /// 每次Update后调用该函数
        /// </summary>
        /// <param name="self"></param>
        public static void LateUpdate(this GameWorldComponent self)
        {
            if (self.World != null)
            {
                // Order matters: the update is exported and broadcast before Flush and Save run,
                // so players receive this frame's changes before the domain is flushed and a save
                // is started.
                if (self.World.IsDirty)
                {
                    // 同步给大厅
                    self.World.SyncToRemote();
                    // 刷新当前Domain数据
                    self.World.Flush();
                    // 保存，逻辑组件调用处
                    self.World.Save();
                }
            }
        }
        /// <summary>
        /// 回收当前世界
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        private static async ETTask RecycleAsync(this GameWorldComponent self)
        {
            if (self.World != null)
            {
                await DomainStoreSystem.Save(self.World);
            }
        }
        /// <summary>
        /// 数据大区信息
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static void SyncZone(this GameWorldComponent self)
        {
            // Posts this server's dist id to the zone API without awaiting or reading a reply.
            Api.Zone.PostZones(9021, new DData("dist", App.DistId));
        }
        /// <summary>
        /// 从中台加载世界的数据
        /// </summary>
        /// <param name="self"></param> 
        /// <returns></returns>
        public static async ETTask MSG_CS2G_WORLD_LOAD_DATA(this GameWorldComponent self, DData args)
        {
            // Refreshes with the second argument true; when World is null the data is dropped, and
            // with no await the task completes synchronously.
            self.World?.Refresh(args, true);
        }
        /// <summary> 
        /// 中台通知刷新世界数据
        /// </summary>
        /// <param name="self"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask MSG_CS2G_WORLD_SYNC_DATA(this GameWorldComponent self, DData args)
        {
            // Same refresh as the load handler, so load and sync messages are handled identically.
            self.World?.Refresh(args, true);
        }

        /// <summary>
        /// 加载大区世界数据(游戏服)
        /// </summary>
        /// <param name="self"></param>
        public static void LoadWorld(this Role self)
        {
            GameWorld world = SingleComponent<GameWorldComponent>.Instance.World;
            // Sends the whole world export to this one role, whereas dirty changes go to every
            // player through SyncToRemote; nothing is sent before Init sets World.
            if (world != null)
            {
                self.SendMessage(515, world.ExportToDbase());
            }
        }
        /// <summary>
        /// 设置开服时间
        /// </summary>
        /// <param name="self"></param>
        /// <param name="time"></param>
        public static void SetOpenTime(this GameWorld self, long time)
        {
            // Writes the time to Misc, Game and App so all three agree; Init, by contrast, only
            // copies Misc into App when Misc holds a positive time.
            self.Misc.OpenServerTime = time;
            // 刷新BO.Game的配置时间
            self.Game.OpenTime = time;
            // 刷新App
            App.SetOpenTime(time);
        }
        /// <summary>
        /// 加入当前时区注册账号数量
        /// </summary>
        /// <param name="self"></param>
        public static void AddRegister(this GameWorld self)
        {
            // Adds one per call; SetRegister replaces the count outright.
            self.Misc.TotalRegister += 1;
        }
        /// <summary>
        /// 设置当前时区注册账号数量
        /// </summary>
        /// <param name="self"></param>
        /// <param name="register"></param>
        public static void SetRegister(this GameWorld self, int register)
        {
            self.Misc.TotalRegister = register;
        }
        /// <summary>
        /// 设置通过部署章节
        /// </summary>
        /// <param name="self"></param>
        /// <param name="chapter"></param>
        public static void SetPassTohne(this GameWorld self, int chapter)
        {
            // Marks the chapter as passed in the flags kept on Misc, the same store CheckPassTohne
            // reads.
            GameMiscProfile.TohnoPassState.Set(self.Misc, chapter, true);
        }
        /// <summary>
        /// 检查通过部署章节
        /// </summary>
        /// <param name="self"></param>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public static bool CheckPassTohne(this GameWorld self, int chapter)
        {
            return GameMiscProfile.TohnoPassState.Check(self.Misc, chapter);
        }
        /// <summary>
        /// 清除记忆水晶章节
        /// </summary>
        /// <param name="self"></param> 
        public static void ClearPassTohne(this GameWorld self)
        {
            GameMiscProfile.TohnoPassState.Clear(self.Misc, 2048);
        }
        /// <summary>
        /// 清除昨日天梯前三名记录
        /// </summary>
        /// <param name="self"></param>
        public static void ClearYesterdayLadderRecord(this GameWorld self)
        {
            // Empties the old list before replacing it, so any code still holding the old list
            // also sees it empty.
            self.Game.LadderTopPlayer?.Clear();
            self.Game.LadderTopPlayer = new List<long>();
        }
        /// <summary>
        /// 设置昨日天梯前三名记录
        /// </summary>
        /// <param name="self"></param>
        /// <param name="list"></param>
        public static void SetYesterdayLadderRecord(this GameWorld self, RankRecord[] list)
        {
            // Appends to whatever is already recorded instead of replacing it, so callers wanting
            // only the new ranking clear it first; a null list only ensures an empty record
            // exists.
            if (self.Game.LadderTopPlayer == null)
            {
                self.Game.LadderTopPlayer = new List<long>();
            }
            if (list != null)
            {
                foreach (RankRecord item in list)
                {
                    // Each record's Guid is converted by RadixHelper.UID into the long id that is
                    // stored.
                    self.Game.LadderTopPlayer.Add(RadixHelper.UID(item.Guid));
                }
                self.Game.LadderTopPlayer = self.Game.LadderTopPlayer;
            }
        }
        /// <summary>
        /// 检查昨日天梯是否排名
        /// </summary>
        /// <param name="self"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CheckYesterdayLadderRecord(this GameWorld self, int id)
        {
            if (self.Game.LadderTopPlayer == null)
            {
                return false;
            }
            // Compares the number of stored entries with id rather than looking id up: with three
            // entries, ids 1 to 3 return true and 4 returns false, and 0 returns true even for an
            // empty list.
            return self.Game.LadderTopPlayer.Count >= id;
        }
      
        /// <summary>
        /// 是否可以挑战试塔
        /// </summary>
        /// <param name="self"></param>
        /// <param name="storey">目标层数</param>
        /// <param name="isSingle">true-单角色</param>
        public static bool CheckTrialRankMaxStorey(this GameWorldProfile self, int storey, bool isSingle)
        {
            // The cap is inclusive: with a single-role cap of 30, storey 30 passes and 31 fails;
            // isSingle picks which cap is compared.
            return storey <= (isSingle ? self.TrialTowerSingle : self.TrialTowerAll);
        }
        /// <summary>
        /// 设置排行榜最大层数
        /// </summary>
        /// <param name="self"></param>
        /// <param name="storey"></param>
        /// <param name="isSingle"></param>
        public static void SetTrialRankMaxStorey(this GameWorldProfile self, int storey,bool isSingle)
        {
            // Overwrites the cap without comparing, so a smaller storey lowers it.
            if (isSingle)
            {
                self.TrialTowerSingle = storey;
            }
            else
            {
                self.TrialTowerAll = storey;
            }
        }

        /// <summary>
        /// 同步大厅该世界(游戏服)
        /// </summary>
        /// <param name="self"></param>
        public static void SyncToRemote(this GameWorld self)
        {
            DData updates = self.ExportToUpdate();
            // A null export skips the broadcast entirely.
            if (updates != null)
            {
                SingleComponent<PlayerComponent>.Instance.Broadcast(516, updates);
            }
        }
        public static void Save(this ServerDomain self)
        {
            // Coroutine starts SaveAsync without awaiting, so Save returns before the write is
            // done.
            self.SaveAsync().Coroutine();
        }
        private static async ETVoid SaveAsync(this ServerDomain self)
        {
            // A locked domain is skipped, with no retry in this call.
            if (!self.Lock)
            {
               await DomainStoreSystem.Save(self);
            }
        }
    }
}
