/*
 * Base for area theme activities. Initialize copies a ThemesConfig into the handler and derives
 * the mail texts. Start then runs the OnInitialized hook, builds a TimeScheduler from the config's
 * start and end times, duration, interval, step and loops, and wires its start, end and step
 * events to the virtual OnStart, OnStop and OnStep hooks, logging each one first. Initialize must
 * come before Start, because Start reads Config and Name. The second half forwards every ranking
 * operation to the service proxy with the fixed rank type 2999 and this theme's ID as the
 * sub-type, so each theme owns its own board.
 */
using ETModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    public abstract class AAreaThemeHandler : IAreaThemeHandler
    {
        /// <summary>
        /// Set only by Initialize; IsOpening and Start both read it, so they need Initialize to
        /// have run first.
        /// </summary>
        public ThemesConfig Config;
        /// <summary>
        /// One proxy serves both the theme's stored data and every ranking call below.
        /// </summary>
        protected AreaThemeServiceProxy Service;
        protected string MailTitle { get; set; }
        protected string MailContent { get; set; }

        /// <summary>
        /// True only while the scheduler reports open and the config is not disabled. Scheduler is
        /// created in Start, so this belongs after Start.
        /// </summary>
        public override bool IsOpening()
        {
            return Scheduler.IsOpening && !Config.Disable;
        }

        public void Initialize(AreaThemeServiceProxy service, ThemesConfig config)
        {
            Config = config;
            Service = service;
            // The config Id becomes the theme ID that the ranking calls pass as sub-type; Index
            // holds its string form.
            ID = config.Id;
            Name = config.GetName();
            ThemeId = config.ThemeId;
            Index = ID.ToString();

            // Mail title and content are looked up in ActivitiesConfig by the theme name, so Name
            // must be assigned before these two lines.
            MailTitle = ActivitiesConfig.GetMailTitle(Name);
            MailContent = ActivitiesConfig.GetMailContent(Name);
        }

        protected virtual void OnInitialized()
        {

        }

        public override void Start(bool runInitEvent)
        {
            // Runs before the scheduler is created and started, so subclass state such as the
            // domain model exists before any scheduler event reaches the hooks.
            OnInitialized();
            Scheduler = TimeScheduler.Create(Name);
            // Open types 1 and 2 only log an error; in that case the scheduler is started without
            // the time settings from the chain below.
            switch (Config.OpenType)
            {
                case 1:
                case 2:
                    Log.Error($"不支持活动开启类型：{Config.OpenType}");
                    break;
                default:
                    var startTime = Config.StartTime;
                    // A zero start time in the config means the activity starts at the beginning
                    // of the current game day.
                    if (startTime == 0)
                    {
                        startTime = DateMgr.Game.GetDayStartTime();
                    }
                    // End time, duration, interval, step and loop count all come from the config,
                    // each with its own unit where one is given.
                    Scheduler.SetTime(startTime, Config.EndTime).SetDuration(Config.Duration, Config.DurationUnit).SetInterval(Config.Interval, Config.IntervalUnit)
                        .SetStep(Config.GetStep(), Config.GetStepUnit()).SetLoops(Config.Loops);
                    break;
            }
            // Handlers are attached before Start is called, so any event the scheduler raises
            // while starting already reaches them.
            Scheduler.AddStartEvent(OnStartEvent)
                .AddEndEvent(OnStopEvent)
                .AddStepEvent(OnStepEvent)
                .Start(runInitEvent);
            // Runs last, after the scheduler exists and has started; the domain subclass uses it
            // to start its own timer.
            OnScheduled(runInitEvent);
        }

        /// <summary>
        /// Empty hook called once at the end of Start with the same runInitEvent flag.
        /// </summary>
        protected virtual void OnScheduled(bool runInitEvent)
        {

        }

        /// <summary>
        /// The default load has nothing to fetch and completes at once; the domain subclass
        /// replaces it to load its model.
        /// </summary>
        public override async ETTask LoadAsync()
        {
            await ETTask.CompletedTask;
        }

        public override void Reset()
        {
            // The null-conditional keeps Reset harmless when Start has not yet created the
            // scheduler.
            Scheduler?.Reset();
            Log.EventYellow($"重置主题活动({Name}/{ID}) ！！");
        }

        /// <summary>
        /// Subclass hooks. Each one runs after the matching private event handler below has logged
        /// the event.
        /// </summary>
        protected virtual void OnStart(TimeScheduler scheduler)
        {
        }

        protected virtual void OnStop(TimeScheduler scheduler)
        {
        }

        protected virtual void OnStep(TimeScheduler scheduler)
        {

        }

        #region 总体
        /// <summary>
        /// Private targets registered in Start. Each logs the scheduler's start-time description
        /// with the theme's name and ID, then hands over to the virtual hook.
        /// </summary>
        private void OnStartEvent(TimeScheduler scheduler)
        {
            Log.EventBlue($"[A{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 开启！！");
            OnStart(scheduler);
        }

        private void OnStopEvent(TimeScheduler scheduler)
        {
            Log.EventBlue($"[A{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 结束！！");
            OnStop(scheduler);
        }

        private void OnStepEvent(TimeScheduler scheduler)
        {
            Log.EventBlue($"[A{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 更新！！");
            OnStep(scheduler);
        }
        #endregion

        #region 区服排行榜相关接口
        /// <summary>
        /// Rank type shared by every ranking call in this region. It matches the Type of
        /// AreaRankingTheme, which uses the theme config ID, passed here as ID, as its sub-type.
        /// </summary>
        const int RANK_TYPE = 2999;

        /// <summary>
        /// 插入或更新排行榜数据 （如果DD_XXX_SCORE模式，一定要调用下面重载带score参数的方法, 以影响结算）
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="score">将要写入的分值</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <param name="joinTime">比较时间，如果rule字段含有T值，一定要设置（默认设置为进榜时间序列化值）</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // Returns nothing to the caller; TryInsertAsync is the form that yields the success
            // flag.
            Service.TryInsert(RANK_TYPE, ID, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// 插入或更新排行榜数据 （如果DD_XXX_SCORE模式，一定要调用下面重载带score参数的方法, 以影响结算）
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="score">将要写入的分值</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <param name="joinTime">比较时间，如果rule字段含有T值，一定要设置（默认设置为进榜时间序列化值）</param>
        /// <returns>更新是否成功</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<bool> TryInsertAsync(string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // Same arguments as TryInsert, but the caller can await the service's success flag.
            return Service.TryInsertAsync(RANK_TYPE, ID, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Batch form taking a dictionary of string keys to int scores, all written with the same
        /// rank date and join time; scores here are int, not long as in the single-entry form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsert(Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            Service.TryInsert(RANK_TYPE, ID, scores, rankDate, joinTime);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<bool> TryInsertAsync(Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            // Awaitable batch form that returns the service's success flag.
            return Service.TryInsertAsync(RANK_TYPE, ID, scores, rankDate, joinTime);
        }

        /// <summary>
        /// 删除排行榜数据
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Delete(string guid, long rankDate = 0)
        {
            // A rankDate of 0 selects the latest board, as in every other call in this region.
            Service.Delete(RANK_TYPE, ID, guid, rankDate);
        }

        /// <summary>
        /// 删除排行榜数据
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>删除是否成功</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<bool> DeleteAsync(string guid, long rankDate = 0)
        {
            return Service.DeleteAsync(RANK_TYPE, ID, guid, rankDate);
        }

        /// <summary>
        /// 清空排行榜数据
        /// </summary>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Drop(long rankDate = 0)
        {
            // Clears the whole board of this theme for the given date, not a single entry.
            Service.Drop(RANK_TYPE, ID, rankDate);
        }

        /// <summary>
        /// 清空排行榜数据
        /// </summary>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>删除是否成功</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<bool> DropAsync(long rankDate = 0)
        {
            return Service.DropAsync(RANK_TYPE, ID, rankDate);
        }

        /// <summary>
        /// 返回排行榜条目数量
        /// </summary>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>排行榜条目的数量</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<int> CountAsync(long rankDate = 0)
        {
            return Service.CountAsync(RANK_TYPE, ID, rankDate);
        }

        /// <summary>
        /// 指定条目当前排名
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <param name="withMember">是否附加成员数据</param>
        /// <returns>排行榜条目</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<IRankEntry> QueryAsync(string guid, long rankDate = 0, bool withMember = false)
        {
            return Service.QueryAsync(RANK_TYPE, ID, guid, rankDate, withMember);
        }

        /// <summary>
        /// 查询指定名次的条目
        /// </summary>
        /// <param name="rank">名次，从1开始</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <param name="withMember">是否附加成员数据</param>
        /// <returns>排行榜条目</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<IRankEntry> QueryAsync(int rank, long rankDate = 0, bool withMember = false)
        {
            // This overload looks up by rank position starting at 1, whereas the string overload
            // looks up by guid.
            return Service.QueryAsync(RANK_TYPE, ID, rank, rankDate, withMember);
        }

        /// <summary>
        /// 查询排名
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>如果未上榜，返回0</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<int> QueryIndexAsync(string guid, long rankDate = 0)
        {
            return Service.QueryIndexAsync(RANK_TYPE, ID, guid, rankDate);
        }

        /// <summary>
        /// 查询名次记录
        /// </summary>
        /// <param name="from">从哪个名次(1开始)</param>
        /// <param name="count">记录数目</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>排行榜名次记录</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<RankRecord[]> QueryRecordsAsync(int from, int count, long rankDate = 0)
        {
            // Returns RankRecord rows; QueryMembersAsync returns RankMember rows for the same
            // range.
            return Service.QueryRecordsAsync(RANK_TYPE, ID, from, count, rankDate);
        }

        /// <summary>
        /// 查询前n个名次记录
        /// </summary>
        /// <param name="count">记录数目</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>排行榜名次记录</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<RankRecord[]> QueryTopRecordsAsync(int count, long rankDate = 0)
        {
            return Service.QueryTopRecordsAsync(RANK_TYPE, ID, count, rankDate);
        }

        /// <summary>
        /// 查询名次的条目
        /// </summary>
        /// <param name="from">从哪个名次(1开始)</param>
        /// <param name="count">记录数目</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>排行榜名次的条目</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<RankMember[]> QueryMembersAsync(int from, int count, long rankDate = 0)
        {
            return Service.QueryMembersAsync(RANK_TYPE, ID, from, count, rankDate);
        }

        /// <summary>
        /// 查询前n个名次记录
        /// </summary>
        /// <param name="count">记录数目</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>排行榜名次记录</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<RankMember[]> QueryTopMembersAsync(int count, long rankDate = 0)
        {
            return Service.QueryTopMembersAsync(RANK_TYPE, ID, count, rankDate);
        }

        /// <summary>
        /// 查询指定条目上下相邻名次的条目
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="above">上方记录数目</param>
        /// <param name="below">下方记录数目</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>包含自身的相邻排名条目列表</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<IEnumerable<IRankEntry>> QueryRecordsAroundAsync(string guid, int above, int below, long rankDate = 0)
        {
            return Service.QueryRecordsAroundAsync(RANK_TYPE, ID, guid, above, below, rankDate);
        }

        /// <summary>
        /// 查询指定条目上下相邻名次的条目
        /// </summary>
        /// <param name="guid">角色或者俱乐部guid</param>
        /// <param name="above">上方记录数目</param>
        /// <param name="below">下方记录数目</param>
        /// <param name="rankDate">指定排行榜日期，默认latest</param>
        /// <returns>包含自身的相邻排名条目列表</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<IEnumerable<IRankEntry>> QueryMembersAroundAsync(string guid, int above, int below, long rankDate = 0)
        {
            return Service.QueryMembersAroundAsync(RANK_TYPE, ID, guid, above, below, rankDate);
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="rankDate">排行榜日期（目标）</param>
        /// <param name="time">结算时间（目标时间点）</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask BalanceRankAsync(long rankDate, long time, int balanceType = 0)
        {
            // balanceType defaults to 0 and is passed to the service unchanged.
            return Service.BalanceRankAsync(RANK_TYPE, ID, rankDate, time, balanceType);
        }
        #endregion
    }
}
