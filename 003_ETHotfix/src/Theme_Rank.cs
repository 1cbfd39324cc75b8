/*
 * Shared ranking behaviour for the rank-based themes: it reads RankType and RankThreshold from the
 * theme config, tracks the period being ranked in m_RankDate, and inserts scores only while
 * CheckRule passes. Balancing mails bonuses in one of two ways: distributed ranks are paged
 * through and paid locally, while zone ranks are handed to the zone service by the zone-first
 * instance. Subclasses adjust GetScore, Support, BalanceTime and the bonus methods, and those that
 * balance per step call SetupStepBalance on each step so that RankDate follows the current period.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class Theme_Rank : Theme_Balance, IThemeRankHandler
    {
        /// <summary>
        /// Page size for DoDistRankBonus; a page shorter than this ends the loop.
        /// </summary>
        protected const int PER_QUERY_COUNT = 500;

        // 排行榜日期，主要用于每日排行榜更新
        protected long m_RankDate;

        public int RankType { get; protected set; }

        public virtual bool Support => true;

        /// <summary>
        /// Scores stop being accepted this many time units before EndTime (see CheckRule);
        /// subclasses set 0 to accept until the end.
        /// </summary>
        protected override int BalanceTime => 10800;

        /// <summary>
        /// Minimum score for the top three places in the threshold variant of DoRankBonus; 0 or
        /// below selects the plain variant.
        /// </summary>
        protected int RankThreshold { get; set; }

        public long RankDate => m_RankDate;

        public virtual int Stage => 0;

        protected override void OnInitialized()
        {
            ThemePoolConfig themeCfg = Config.Theme;
            RankType = themeCfg.RankType;
            RankThreshold = themeCfg.RankThreshold;
        }

        protected override void OnScheduled(bool runInitEvent)
        {
            // Set before the base runs, so anything it triggers sees this period's date.
            m_RankDate = StartTime;
            base.OnScheduled(runInitEvent);
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            m_RankDate = StartTime;
            base.OnStart(scheduler);
        }

        protected override void SetupStepBalance()
        {
            int step = Config.GetStep();
            TimeUnitType unit = Config.GetStepUnit();
            // Example with a step of 1 day: index 3 and max 7 give a RankDate of StartTime + 3
            // days; an index of 7 or more is capped at 6 steps, so the last period keeps its date.
            int index = Scheduler.Date.GetPeriods(StartTime, step, unit);
            int max = Scheduler.Date.CalcPeriods(StartTime, EndTime, step, unit);
            m_RankDate = Scheduler.Date.GetOffsetTime(StartTime, step * System.Math.Min(index, max - 1), unit);

            // 最后一个节点，可能不足一天，退出即结算
            if (index < max)
            {
                // Only logs the next boundary, StartTime + step × (index + 1); nothing is
                // scheduled here.
                long time = Scheduler.Date.GetOffsetTime(StartTime, step * (index + 1), unit);
                ETModel.Log.EventYellow($"主题活动({Name}/{ID}) 更新阶段({GetTimeDesc(RankDate)})结算，结算时间 [{GetTimeDesc(time)}]");
            }
        }

        protected override void DoBalance(long date)
        {
            if (Support)
            {
                // Distributed ranks are paid here in the background; zone ranks are sent only from
                // the instance that is zone-first for that date.
                if (RankConfig.IsDistRank(RankType))
                {
                    DoDistRankBonus(date, ETModel.DateMgr.Game.Now).Coroutine();
                }
                else if (RankConfig.IsZoneRank(RankType) && IsZoneFirst(date))
                {
                    DoZoneRankBonus(date, ETModel.DateMgr.Game.Now);
                }
            }
        }

        protected override void OnOpen(ETModel.Role role, ETModel.Theme theme)
        {
            // GetScore returns 0 in this class, so inserts on open happen only in subclasses that
            // override it.
            long score = GetScore(role, theme);
            if (score > 0 && CheckRule())
            {
                Api.Rank.TryInsert(role, RankType, ID, score, StartTime);
            }
        }

        protected virtual long GetScore(ETModel.Role role, ETModel.Theme theme)
        {
            return 0;
        }

        public virtual bool CheckRule()
        {
            // With the default BalanceTime of 10800, a score is refused once Now + 10800 reaches
            // EndTime.
            return Support && ETModel.DateMgr.Game.Now + BalanceTime < EndTime;
        }

        public virtual long GetRankDate(long rankDate)
        {
            // Falls back from the argument to RankDate and then to StartTime, taking the first
            // value that is positive.
            if (rankDate <= 0)
            {
                rankDate = RankDate;
            }

            if (rankDate <= 0)
            {
                return StartTime;
            }
            return rankDate;
        }

        public virtual long GetRankStartTime(long rankDate = 0)
        {
            if (rankDate <= 0)
            {
                return StartTime;
            }

            // 每日排行榜
            if (rankDate < StartTime && Config.Interval > 0)
            {
                int days = Scheduler.Date.CalcPeriods(m_InitialTime, rankDate, Config.Interval, Config.IntervalUnit);
                return Scheduler.Date.GetOffsetTime(m_InitialTime, days * Config.Interval, Config.IntervalUnit);
            }

            return StartTime;
        }

        public async ETModel.ETTask TryInsertAsync(ETModel.Role role, long score, long rankDate = 0)
        {
            if (CheckRule())
            {
                await Api.Rank.TryInsertAsync(role, RankType, ID, score, GetRankDate(rankDate));
            }
        }

        public virtual ETModel.ETTask<int> QueryIndexAsync(string guid, long rankDate = 0)
        {
            // 0 selects the current period.
            if (rankDate == 0)
                rankDate = RankDate;

            return Api.Rank.QueryIndexAsync(RankType, ID, guid, rankDate);
        }

        public override bool IsZoneFirst(long date = 0)
        {
            return ETModel.App.GameServerConfig.IsZoneFirst(GetRankStartTime(date));
        }

        protected void DoZoneRankBonus(long date, long now)
        {
            ETModel.Log.Event("跨服活动排行结算", $"[{ETModel.DateMgr.Game.NowStdFormat}-{GetTimeDesc(date)}] 活动({Name}/{ID}) 开始请求结算跨服排行");
            // The zone side receives the id, the date, the request time and RankThreshold under
            // the key score.
            var data = new ETModel.DData("id", ID, "date", date, "time", now, "score", RankThreshold);
            Api.Zone.PostZone(GetRankStartTime(date), 9017, data);
        }

        protected async ETModel.ETVoid DoDistRankBonus(long date, long now)
        {
            int skip = 0;
            int times = 0;
            while (true)
            {
                // from is 1-based, so pages start at 1, 501, 1001 and so on.
                ETModel.RankRecord[] records = await QueryRecordsAsync(times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, date);
                if (records != null)
                {
                    if (RankThreshold > 0)
                    {
                        // skip is passed by ref, so the offset found on the first page carries on
                        // to later pages.
                        DoRankBonus(records, now, times, ref skip);
                    }
                    else
                    {
                        DoRankBonus(records, now, date);
                    }
                }

                // 判断是否为最后一组
                if (records == null || records.Length < PER_QUERY_COUNT)
                {
                    break;
                }
                times++;
            }
        }

        public virtual void DoRankBonus(System.Collections.Generic.IEnumerable<ETModel.RankRecord> datas, long time, long rankDate)
        {
            var category = Config.GetCategory2<RankBonusConfigCategory>();
            foreach (ETModel.RankRecord data in datas)
            {
                var config = category.GetRankBonus(ID, data.Rank);
                // Stops at the first record whose rank has no bonus config.
                if (config == null) return;

                MailComponentSystem.Post(ETModel.Mail.Personal.Create(GetRankMailTitle(), GetRankMailContent(data)).SetAttach(config.GetBonusList(), Name, false).SetSendTime(time), data.Guid);
            }
        }

        protected virtual void DoRankBonus(ETModel.RankRecord[] datas, long time, int times, ref int skip)
        {
            void DoBonus(ETModel.RankRecord data, RankBonusConfig config, long time)
            {
                MailComponentSystem.Post(ETModel.Mail.Personal.Create(GetRankMailTitle(), GetRankMailContent(data)).SetAttach(config.GetBonusList(), Name, false).SetSendTime(time), data.Guid);
            }

            var category = Config.GetCategory2<RankBonusConfigCategory>();
            int skipped = 0;
            // Only the first page checks the top three. The first of them scoring under
            // RankThreshold sets skip, which pushes that record and everyone after it down: with a
            // threshold of 100 and scores 1000, 50, 40, skip becomes 2, so the second record gets
            // rank 4 and the third rank 5, and the top-three bonuses go only to qualifying scores.
            if (times == 0)
            {
                for (int i = 0, Count = System.Math.Min(3, datas.Length); i < Count; i++)
                {
                    RankRecord data = datas[i];
                    if (skip == 0 && data.Score < RankThreshold)
                    {
                        skip = 3 - skipped;
                    }
                    data.Rank += skip;
                    RankBonusConfig config = category.GetRankBonus(ID, data.Rank);
                    // Unlike the loop below, a missing config here skips only that record.
                    if (config != null)
                    {
                        DoBonus(data, config, time);
                    }
                    skipped++;
                }
            }

            for (int i = skipped, len = datas.Length; i < len; i++)
            {
                RankRecord data = datas[i];
                data.Rank += skip;
                RankBonusConfig config = category.GetRankBonus(ID, data.Rank);
                // Stops at the first rank with no bonus config.
                if (config == null) break;

                DoBonus(data, config, time);
            }
        }

        protected virtual string GetRankMailTitle()
        {
            return MailTitle;
        }

        protected virtual string GetRankMailContent(ETModel.RankRecord record)
        {
            // The mail names the activity by its config description, or by Name when that is
            // empty.
            string actName = Config.GetDesc();
            if (string.IsNullOrEmpty(actName))
            {
                actName = Name;
            }
            return ETModel.Mail.Localize("Mail_ActivityRank", actName, record.Rank);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETModel.ETTask<ETModel.RankRecord[]> QueryRecordsAsync(int from, int count, long rankDate)
        {
            // 0 is read as the first period.
            if (rankDate == 0)
            {
                // 纠正策划配置后，需要更改RankDate，用于排行榜查询
                rankDate = StartTime;
            }
            return ThemeComponentSystem.QueryRankRecordsAsync(ETModel.SingleComponent<ETModel.ThemeComponent>.Instance, ID, from, count, rankDate);
        }

        public async ETModel.ETTask LogTA(int count = 0)
        {
            // Nothing is logged when ranking is unsupported or the theme is disabled.
            if (!Support || !Enable)
            {
                return;
            }

            RankConfig config = RankConfigCategory.Instance.Get(RankType);
            if (count == 0)
            {
                count = config.ShowNum;
            }

            // Same rule as balancing: distributed ranks always, zone ranks only from the
            // zone-first instance.
            if (config.IsDist || (config.IsZone && IsZoneFirst()))
            {
                await LogTARank(count);
            }
        }

        /// <summary>
        /// 通知ta分布榜或者本规则下第一个活动实例的区服排行榜
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected virtual async ETModel.ETTask LogTARank(int count)
        {
            // Uses the current period's date, or StartTime when none is set.
            long rankDate = GetRankDate(RankDate);
            ETModel.RankMember[] members = await Api.Rank.QueryMembersAsync(RankType, ID, 1, count, rankDate);
            TA.LogRank(RankType, ID, rankDate, Name, members);
        }
    }
}
