/*
 * Runs the zone side of theme activities. A ZoneThemeComponent holds data modules, which are
 * created once on Awake, and per-config handlers, which are rebuilt from ThemesConfig on every
 * Load. Startup goes through Init, which restores every module before building handlers; Unload
 * saves all modules concurrently. Rank settlement pages through a rank board, can push records
 * that miss a score threshold out of the top three, groups records by the app id in their guid,
 * and sends each group to its game server. The remaining methods are message and command entry
 * points: each reads a DData request, looks up the handler by theme id and forwards to it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Sets up the modules once, when the component is created; handlers are not built here but by
    /// Init or Load.
    /// </summary>
    [ObjectSystem]
    public class ZoneThemeComponentAwakeSystem : AwakeSystem<ZoneThemeComponent>
    {
        public override void Awake(ZoneThemeComponent self)
        {
            ZoneThemeComponentSystem.Awake(self);
        }
    }

    /// <summary>
    /// On a hot reload this rebuilds the handlers with reload set to true, and each handler
    /// receives that flag in Initialize.
    /// </summary>
    [ObjectSystem]
    public class ZoneThemeComponentLoadSystem : LoadSystem<ZoneThemeComponent>
    {
        public override void Load(ZoneThemeComponent self)
        {
            ZoneThemeComponentSystem.Load(self, true);
        }
    }

    public static partial class ZoneThemeComponentSystem
    {
        /// <summary>
        /// Creates one instance of each type that ThemeModule.GetTypes finds for IZoneThemeModule,
        /// keyed by the module's own Name, so GetModule looks modules up by that name rather than
        /// by type.
        /// </summary>
        public static void Awake(this ZoneThemeComponent self)
        {
            // 实例化模块
            foreach (var type in ThemeModule.GetTypes(typeof(IZoneThemeModule)))
            {
                var module = Activator.CreateInstance(type) as ThemeModule;

                self.Modules.Add(module.Name, module);
            }
        }

        /// <summary>
        /// Disposes and drops every existing handler first, so a repeated Load leaves no old
        /// handler alive. It then maps each IZoneThemeHandler subclass by its simple class name and
        /// creates one handler for each ThemesConfig entry whose ZoneHandler names such a class,
        /// keyed by the config Id.
        /// </summary>
        private static void LoadHandlers(this ZoneThemeComponent self, bool reload = false)
        {
            foreach (var handler in self.Handlers.Values) { handler.Dispose(); }
            self.Handlers.Clear();

            var typeDict = new Dictionary<string, Type>();

            foreach (var type in Game.EventSystem.GetSubclass(typeof(IZoneThemeHandler)))
            {
                typeDict.Add(type.Name, type);
            }

            foreach (var config in ThemesConfigCategory.Instance.Values)
            {
                var handlerType = config.Theme.ZoneHandler;

                // A config with no ZoneHandler name gets no handler, so nothing is stored under
                // its id.
                if (string.IsNullOrEmpty(handlerType))
                {
                    continue;
                }

                // The configured name must equal a class name collected above; the dictionary
                // indexer throws for a name with no match.
                var handler = Activator.CreateInstance(typeDict[handlerType]) as AZoneThemeHandler;

                self.Handlers.Add(config.Id, handler);

                // Initialize receives the config and whether this build comes from a reload.
                handler.Initialize(config, reload);
            }
        }

        /// <summary>
        /// Modules are restored one after another before any handler is created.
        /// </summary>
        public static async ETTask Init(this ZoneThemeComponent self)
        {
            await self.Restore();
            // The handlers start here, once the zone world is loaded (their start reads ZoneWorld.I).
            self.Load();
        }

        /// <summary>
        /// Starts SaveAsync(false) on every module at once and waits for all of them through the
        /// MultiTask.
        /// </summary>
        public static async ETTask Unload(this ZoneThemeComponent self)
        {
            // 立即保存
            using (var task = MultiTask.Create())
            {
                foreach (var module in self.Modules.Values)
                {
                    task.Add(module.SaveAsync(false));
                }

                await task.Run();
            }
        }

        /// <summary>
        /// Awaits each module's Restore in turn, so each restore starts only after the previous one
        /// has finished.
        /// </summary>
        private static async ETTask Restore(this ZoneThemeComponent self)
        {
            foreach (var module in self.Modules.Values)
            {
                await module.Restore();
            }
        }

        /// <summary>
        /// 扫描保存数据
        /// </summary>
        private static void Scan(this ZoneThemeComponent self)
        {
            // Synchronous counterpart of Unload: calls Save on each module without waiting on
            // anything.
            foreach (var module in self.Modules.Values)
            {
                module.Save();
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public static void Reset(this ZoneThemeComponent self, int id = 0)
        {
            // A positive id resets only that theme's handler; an id of 0 or below resets every
            // handler.
            if (id > 0)
            {
                self.GetHandler(id).Reset();
                return;
            }

            foreach (var handler in self.Handlers.Values)
            {
                handler.Reset();
            }
        }

        /// <summary>
        /// GM time shift: as for activities, only a backward shift resets the handlers'
        /// schedulers; forward shifts are caught by the running timers.
        /// </summary>
        public static void OnShiftTime(this ZoneThemeComponent self, bool backward)
        {
            // A forward shift does nothing here.
            if (backward)
            {
                self.Reset();
            }
        }

        /// <summary>
        /// 获取活动处理器
        /// </summary>
        public static IZoneThemeHandler GetHandler(this ZoneThemeComponent self, int id)
        {
            return self.Handlers.GetValue(id);
        }

        /// <summary>
        /// 获取活动处理器
        /// </summary>
        public static T GetHandler<T>(this ZoneThemeComponent self, int id) where T : IZoneThemeHandler
        {
            // Yields default when the stored handler is not a T, which includes a null lookup
            // result, so callers get null instead of a cast exception.
            return self.Handlers.GetValue(id) is T handler ? handler : default;
        }

        /// <summary>
        /// 获取数据模块
        /// </summary>
        public static ThemeModule GetModule(this ZoneThemeComponent self, string type)
        {
            return self.Modules.GetValue(type);
        }

        public static T GetModule<T>(this ZoneThemeComponent self, string type) where T : ThemeModule
        {
            // Because of the as-cast, a module of another type gives null.
            return self.GetModule(type) as T;
        }

        /// <summary>
        /// Rebuilds the zone handlers from ThemesConfig; the modules stay as Awake made them.
        /// </summary>
        public static void Load(this ZoneThemeComponent self, bool reload = false)
        {
            self.LoadHandlers(reload);
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are left out of builds that do not
        /// define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Debug_Clear(this ZoneThemeComponent self)
        {
            foreach (var module in self.Modules.Values)
            {
                module.Clear();
            }
        }

        /// <summary>
        /// Page size for rank queries; a page shorter than this marks the end of the board.
        /// </summary>
        private const int PER_QUERY_COUNT = 800;
        /// <summary>
        /// 排行榜结算
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<RankRecord[]> QueryRankRecordsAsync(this ZoneThemeComponent self, int themeId, int from, int count, long rankDate) => Api.Rank.QueryRecordsAsync(1999, themeId, from, count, rankDate);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<RankMember[]> QueryRankMembersAsync(this ZoneThemeComponent self, int themeId, int from, int count, long rankDate) => Api.Rank.QueryMembersAsync(1999, themeId, from, count, rankDate);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask BalanceRank(this ZoneThemeComponent self, int themeId, long rankDate, long time) => self.BalanceRank(themeId, rankDate, time, 0);
        /// <summary>
        /// Settles a theme's rank for all game servers in one pass. It reads the whole board page
        /// by page, then sends each app id's records to its server in parallel. A threshold of 0 or
        /// below keeps ranks as they are.
        /// </summary>
        public static async ETTask BalanceRank(this ZoneThemeComponent self, int themeId, long rankDate, long time, int threshold)
        {
            // skip survives across pages, so a shift decided on the first page is also applied to
            // every later page.
            var skip = 0;
            var times = 0;
            var dict = new Dictionary<int, List<RankRecord>>();
            while (true)
            {
                // Rank positions start at 1: page 0 asks from 1, page 1 from 801, page 2 from
                // 1601.
                var records = await self.QueryRankRecordsAsync(themeId, times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, rankDate);

                if (records != null)
                {
                    if (threshold > 0)
                    {
                        BalanceRankHandle(dict, records, threshold, times, ref skip);
                    }
                    else
                    {
                        BalanceRankHandleAll(dict, records);
                    }
                }

                // Stops on a null result or a short page. For example, 1700 entries come back as
                // pages of 800, 800 and 100, and the third page ends the loop.
                if (records == null || records.Length < PER_QUERY_COUNT)
                {
                    break;
                }

                ++times;
            }

            using (var task = MultiTask.Create())
            {
                foreach (var kvp in dict)
                {
                    // The dict keys are app ids; a group whose server config can't be found is
                    // logged and not sent.
                    var config = App.Config.CrossServer.GetDistById(kvp.Key);

                    if (config == null)
                    {
                        Log.Error($"{nameof(ZoneThemeComponent)}.{nameof(BalanceRank)} of theme {themeId} [{DateMgr.Game.GetTimeDesc(rankDate)}-{DateMgr.Game.GetTimeDesc(time)}] can't find game server {kvp.Key}");
                    }
                    else
                    {
                        // kvp.Value is a List<RankRecord>, so this call resolves to the private
                        // overload that sends the list.
                        task.Add(self.BalanceRank(config.DistId, themeId, rankDate, time, kvp.Value));
                    }
                }

                await task.Run();
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask BalanceRank(this ZoneThemeComponent self, int distId, int themeId, long rankDate, long time) => self.BalanceRank(distId, themeId, rankDate, time, 0);
        /// <summary>
        /// Settles for one server: it reads the full board again but keeps only the records whose
        /// guid app id equals that server config's Id. An unknown distId is logged and nothing is
        /// sent.
        /// </summary>
        public static async ETTask BalanceRank(this ZoneThemeComponent self, int distId, int themeId, long rankDate, long time, int threshold)
        {
            var gameConfig = App.Config.CrossServer.GetDist(distId);

            if (gameConfig == null)
            {
                Log.Error($"{nameof(ZoneThemeComponent)}.{nameof(BalanceRank)} not find dist({distId}) of theme({themeId})");
                return;
            }

            var skip = 0;
            var times = 0;
            var appId = gameConfig.Id;
            var records = new List<RankRecord>();
            while (true)
            {
                var rankRecords = await self.QueryRankRecordsAsync(themeId, times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, rankDate);

                if (rankRecords != null)
                {
                    if (threshold > 0)
                    {
                        BalanceRankHandle(records, rankRecords, appId, threshold, times, ref skip);
                    }
                    else
                    {
                        BalanceRankHandleAppIdAll(records, rankRecords, appId);
                    }
                }

                if (rankRecords == null || rankRecords.Length < PER_QUERY_COUNT)
                {
                    break;
                }

                ++times;
            }

            await self.BalanceRank(distId, themeId, rankDate, time, records);
        }

        /// <summary>
        /// No threshold: each record is grouped under the app id in its guid, and its rank is
        /// unchanged.
        /// </summary>
        internal static void BalanceRankHandleAll(Dictionary<int, List<RankRecord>> result, RankRecord[] records)
        {
            foreach (var record in records)
            {
                result.Add(record.Guid.AppId(), record);
            }
        }

        /// <summary>
        /// Threshold rule: only the first page (times 0) checks the top three positions. The first
        /// of them whose Score is below the threshold sets skip to 3 minus its index, and that
        /// record and every record after it, on this page and on later pages, has its Rank raised
        /// by skip.
        /// </summary>
        internal static void BalanceRankHandle(Dictionary<int, List<RankRecord>> result, RankRecord[] records, int threshold, int times, ref int skip)
        {
            var realRankCount = 0;

            if (times == 0)
            {
                var top = Math.Min(3, records.Length);

                for (int i = 0; i < top; i++)
                {
                    var record = records[i];

                    // Example with threshold 1000 and top scores 1500, 900, 800: index 0 passes;
                    // index 1 fails, so skip = 3 - 1 = 2. Ranks 2 and 3 become 4 and 5, and every
                    // later rank moves down by 2. If the first record already fails, skip is 3.
                    // Once skip is set, it is not recomputed.
                    if (skip == 0 && record.Score < threshold)
                    {
                        skip = 3 - realRankCount;
                    }

                    ++realRankCount;

                    record.Rank += skip;

                    result.Add(record.Guid.AppId(), record);
                }
            }

            // On the first page this continues after the checked top records; on later pages
            // realRankCount is 0, so it starts at index 0.
            for (int i = realRankCount, len = records.Length; i < len; i++)
            {
                var record = records[i];

                record.Rank += skip;

                result.Add(record.Guid.AppId(), record);
            }
        }

        internal static void BalanceRankHandleAppIdAll(List<RankRecord> result, RankRecord[] records, int appId)
        {
            foreach (var record in records)
            {
                if (record.Guid.AppId() == appId) { result.Add(record); }
            }
        }

        /// <summary>
        /// Same rule as the dictionary version, but it keeps only one app's records. The threshold
        /// check still looks at all top three records, whatever their app, so the shift matches the
        /// shared board.
        /// </summary>
        internal static void BalanceRankHandle(List<RankRecord> result, RankRecord[] records, int appId, int threshold, int times, ref int skip)
        {
            var realRankCount = 0;

            if (times == 0)
            {
                var top = Math.Min(3, records.Length);

                for (int i = 0; i < top; i++)
                {
                    var record = records[i];

                    if (skip == 0 && record.Score < threshold)
                    {
                        skip = 3 - realRankCount;
                    }

                    ++realRankCount;

                    if (record.Guid.AppId() == appId)
                    {
                        record.Rank += skip;
                        result.Add(record);
                    }
                }
            }

            for (int i = realRankCount, len = records.Length; i < len; i++)
            {
                var record = records[i];

                if (record.Guid.AppId() == appId)
                {
                    record.Rank += skip;
                    result.Add(record);
                }
            }
        }

        internal static void BalanceRankLog(int distId, int themeId, long rankDate, long time, string desc)
        {
            Log.Event("跨服活动排行结算", $"区服({distId})活动{themeId}排行结算[{DateMgr.Game.GetTimeDesc(rankDate)}-{DateMgr.Game.GetTimeDesc(time)}]{desc}");
        }
        /// <summary>
        /// Sends one server's settled list. An empty list is only logged as skipped, so no request
        /// goes to that server.
        /// </summary>
        private static async ETTask BalanceRank(this ZoneThemeComponent self, int distId, int themeId, long rankDate, long time, List<RankRecord> records)
        {
            var count = records.Count;
            if (count == 0)
            {
                BalanceRankLog(distId, themeId, rankDate, time, $"跳过，总人数为：{count}");
                return;
            }

            BalanceRankLog(distId, themeId, rankDate, time, $"开始，总人数为：{count}");

            // Sends theme id, rank date, time and the record list with message 7131; the result
            // decides whether success or failure is logged.
            var args = new DData("id", themeId, "date", rankDate, "time", time, "list", records);
            var result = await Api.Zone.SendDist(distId, 7131, args);

            if (ErrType.IsSuccess(result))
            {
                BalanceRankLog(distId, themeId, rankDate, time, "成功");
            }
            else
            {
                BalanceRankLog(distId, themeId, rankDate, time, $"失败：{result}");
            }
        }

        /// <summary>
        /// 结算排行榜
        /// </summary>
        public static async ETTask MSG_G2CS_THEME_RANK_BALANCE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            // The request's "score" field becomes the threshold; 0 or below settles without any
            // rank shift.
            var threshold = args.QueryInt("score");
            var rankDate = args.QueryLong("date");
            var time = args.QueryLong("time");

            await self.BalanceRank(themeId, rankDate, time, threshold);
        }
        /// <summary>
        /// 获取跨服擂台排名记录
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_RALLYMATCH_ROLES(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");

            var handler = self.GetHandler<ZTheme_RallyMatch>(themeId);
            var list = await handler.GetTopListAsync();

            // A null top list is answered with the Activity_NoOpen error.
            if (list == null)
            {
                return ResponseUtil.CommonError("Activity_NoOpen");
            }
            return new DData("list", list);
        }

        /// <summary>
        /// 查看敌军 反击
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_RALLYMATCH_ROLE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var rank = args.QueryInt("rank");

            var handler = self.GetHandler<ZTheme_RallyMatch>(themeId);
            // The handler's DData for that rank is returned unchanged.
            return await handler.GetTeamAsync(rank);
        }

        /// <summary>
        /// 战斗胜利 反击系统的逻辑
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_RALLYMATCH_REPLACE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var rank = args.QueryInt("rank");
            var opponent = args.QueryLong("opponent");

            var handler = self.GetHandler<ZTheme_RallyMatch>(themeId);
            // The opponent id arrives as a long and is converted with UID(); DefeatOpponent
            // returns an error key, or null on success.
            var error = handler.DefeatOpponent(args.QueryString("guid"), rank, opponent.UID());
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2CS_THEME_RALLYMATCH_RANK(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var handler = self.GetHandler<ZTheme_RallyMatch>(themeId);
            // The rank for the player guid is returned under "rank".
            var rank = await handler.QueryRankAsync(args.QueryString("guid"));

            return new DData("rank", rank);
        }
        /// <summary>
        /// 第一名roleid
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_RALLYMATCH_MODEL(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");

            var handler = self.GetHandler<ZTheme_RallyMatch>(themeId);
            // The handler's top model is returned under "role".
            var figure = await handler.GetTopModelAsync();

            return new DData("role", figure);
        }
        /// <summary>
        /// Boss主题活动 同步 ThemeBoss_Remote
        /// </summary>
        public static async ETTask<DData> MSG_G2CS_THEME_BOSS_SYNC_REMOTE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var dist = args.QueryInt("dist");

            var handler = self.GetHandler<ZTheme_ThemeBoss>(themeId);
            // Forwards the dist id to the handler and then answers success.
            handler.SyncRemote(dist);
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// Boss主题活动 c2s 这次攻击伤害
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_BOSS_SYNC_DAMAGE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var stage = args.QueryInt("stage");
            var damage = args.QueryLong("damage");

            var handler = self.GetHandler<ZTheme_ThemeBoss>(themeId);
            // AddDamage's DData is returned directly as the response.
            return handler.AddDamage(stage, damage);
        }


        /// <summary>
        /// 寰宇之战活动 c2s 修改积分
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_VOIDCLASH_SCORE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var guid = args.QueryString("guid");

            var handler = self.GetHandler<ZTheme_VoidClashBattle>(themeId);
            // The score change comes from the "v" field; a non-null error key becomes an error
            // response.
            var err = handler.ChangerScore(guid, args.QueryInt("v"));
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 寰宇之战活动 c2s 获取积分查询
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_VOIDCLASH_QUERY_RANK(this ZoneThemeComponent self, DData args)
        {
            // This command reads the theme id from "stype" instead of "id" and passes the whole
            // request on to GetRank.
            var themeId = args.QueryInt("stype");
            var handler = self.GetHandler<ZTheme_VoidClashBattle>(themeId);
            return await handler.GetRank(args);
        }
        /// <summary>
        /// 寰宇之战活动 c2s 获取积分查询
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_THEME_VOIDCLASH_QUERY_SCORE(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var guid = args.QueryString("guid");
            var handler = self.GetHandler<ZTheme_VoidClashBattle>(themeId);
            // The player's score data for the guid is returned as the response.
            return await handler.GetPlayerScore(guid);
        }
        public static async ETTask<DData> CMD_G2CS_THEME_VOIDCLASH_SETOLD(this ZoneThemeComponent self, DData args)
        {
            var themeId = args.QueryInt("id");
            var handler = self.GetHandler<ZTheme_VoidClashBattle>(themeId);
            // The "adds" sub-data is passed to SetPlayerOld, and success is returned after it
            // completes.
            await handler.SetPlayerOld(args.QueryData("adds"));
            return ResponseUtil.Success;
        }
    }
}
