/*
 * Runs a challenge ladder held in the module's RallyMatchData. While that data is not active, the
 * ladder is filled from a top-records rank query that must return at least 7 entries, and each
 * public query triggers that load on demand. A player who beats the holder of a rank takes that
 * rank, and the holder takes the player's old one. Ladder players ranked one to three are
 * announced by horn when they sync, throttled through m_PlayerHornTimes, and ladder ranks are paid
 * by mail each step and at stop. Support is false, so Theme_Rank's own insert and balance paths
 * stay off.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 冬日狂欢
    /// </summary>
    public class Theme_RallySingleMatch : Theme_RankHomoTask
    {
        /// <summary>
        /// For each player guid, the LastOnlineTime recorded when that player was last announced by
        /// horn.
        /// </summary>
        private Dictionary<string, long> m_PlayerHornTimes = new Dictionary<string, long>();

        public ETModel.RallySingleMatchModule Module { get; private set; }

        /// <summary>
        /// False turns off Theme_Rank.CheckRule and DoBalance, so ranking runs only through the
        /// ladder.
        /// </summary>
        public override bool Support => false;

        public override void Reset()
        {
            base.Reset();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Module = ThemeComponentSystem.GetModule<ETModel.RallySingleMatchModule>(ETModel.SingleComponent<ETModel.ThemeComponent>.Instance, "RallySingleMatch");
        }

        protected override void SyncModule(ETModel.Role role)
        {
            // Skips players whose stored time is less than 3600 behind DateMgr.Game.Now.
            if (!CheckHornType(role.Guid)) return;

            if (Module.GetWorking(ID) is RallyMatchData data && data.IsActive)
            {
                int rank = data.GetRank(role.Guid);
                if (rank > 0 && rank <= 3)
                {
                    long time = role.Figure.LastOnlineTime;
                    // Repeated syncs with the same LastOnlineTime send no further horn.
                    if (!m_PlayerHornTimes.TryGetValue(role.Guid, out long oldTime) || oldTime != time)
                    {
                        m_PlayerHornTimes[role.Guid] = time;
                        Api.Horn.SendDist(HornType.RallyMatchChallenger, rank, role.Name);
                    }
                }
            }
        }

        public void ClearPlayerHornTime(string guid)
        {
            m_PlayerHornTimes.Remove(guid);
        }

        private bool CheckHornType(string guid)
        {
            return !m_PlayerHornTimes.TryGetValue(guid, out long oldTime) || ETModel.DateMgr.Game.Now - oldTime >= 3600;
        }

        /// <summary>
        /// Left empty, so nothing from the base runs on scheduling, including Theme_Rank's RankDate
        /// update.
        /// </summary>
        protected override void OnScheduled(bool runInitEvent)
        {
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            ThemeModuleSystem.Start(Module, this);
            // Loading runs in the background, so OnStart returns before the ladder is filled.
            StartModuleAsync().Coroutine();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            ThemeModuleSystem.Stop(Module, this);
            // Final ladder bonuses are mailed after the module has been stopped.
            BalanceStopRank();
        }

        protected override void OnStep(TimeScheduler scheduler)
        {
            // Base step logic runs first, then the daily ladder bonuses are mailed.
            base.OnStep(scheduler);
            BalanceDayRank();
        }

        private async ETModel.ETVoid StartModuleAsync()
        {
            await LoadTopMembersAsync();
        }

        private async ETModel.ETTask LoadTopMembersAsync()
        {
            var data = Module.GetWorking(ID);
            if (!data.IsActive)
            {
                // Fewer than 7 records leaves the data inactive, so the next query tries the load
                // again.
                RankRecord[] records = await Api.Rank.QueryTopRecordsAsync(7, 7, 0L);
                if (records == null || records.Length < 7)
                {
                    ETModel.Log.EventRed($"主题活动({Name}/{ID}) 加载战力排行榜的玩家数量小于7个");
                    return;
                }

                // Checked again because another caller may have filled the ladder during the
                // await; records take ranks 1, 2, 3 and so on in order.
                if (!data.IsActive)
                {
                    for (int i = 0; i < records.Length; i++)
                        data.SetRank(i + 1, records[i].Guid);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no working data or the ladder cannot be filled; otherwise it
        /// returns figures for every ladder entry, resolved in one call.
        /// </summary>
        public async ETModel.ETTask<List<ETModel.RoleFigureInfo>> GetTopListAsync()
        {
            if (Module.GetWorking(ID) is RallyMatchData data)
            {
                if (!data.IsActive)
                {
                    await LoadTopMembersAsync();
                }
                if (data.IsActive)
                {
                    RankRecord[] records = data.GetRankRecords();
                    List<ETModel.RoleFigureInfo> results = new List<ETModel.RoleFigureInfo>(records.Length);

                    foreach (RankRecord record in records)
                    {
                        string guid = record.Guid;
                        results.Add(new ETModel.RoleFigureInfo { ActorId = ETModel.RadixHelper.UID(guid), Guid = guid });
                    }

                    await Api.Figure.ResolveAsync(results);
                    return results;
                }
            }
            return null;
        }

        /// <summary>
        /// Replies with an error key when there is no working data or ladder, or when the rank is
        /// empty or has no challenge team; otherwise it returns the opponent team and, if found,
        /// its figure header.
        /// </summary>
        public async ETModel.ETTask<DData> GetTeamAsync(int rank)
        {
            if (Module.GetWorking(ID) is RallyMatchData data)
            {
                if (!data.IsActive)
                {
                    await LoadTopMembersAsync();
                }
                if (data.IsActive)
                {
                    string guid = data.GetRank(rank);
                    if (string.IsNullOrEmpty(guid))
                    {
                        return ResponseUtil.CommonError("Team_Query_Null");
                    }

                    var opponent = await Api.Player.GetTeamAsync(guid, ETModel.TeamType.Challenge);
                    if (opponent == null)
                    {
                        return ResponseUtil.CommonError("Team_Query_Null");
                    }

                    var response = new DData(2);
                    var figure = await Api.Figure.GetAsync(guid);
                    if (figure != null)
                    {
                        DData header = new DData(3);
                        header.Set("icon", figure.QueryInt("ic"));
                        header.Set("name", figure.QueryString("n"));
                        header.Set("frame", figure.QueryInt("hf"));
                        response.Add("figure", header);
                    }
                    response.Add("opponent", opponent);
                    return response;
                }
            }
            return ResponseUtil.CommonError("Activity_NoOpen");
        }

        /// <summary>
        /// Returns null on success, or an error key. Example: a player at rank 5 who beats the rank
        /// 2 holder takes rank 2 and the holder drops to 5; an unranked player (rank 0) takes rank
        /// 2 and the holder leaves the ladder.
        /// </summary>
        public string DefeatOpponent(string me, int rank, string opponent)
        {
            if (Module.GetWorking(ID) is RallyMatchData data && data.IsActive)
            {
                // Fails when someone else now holds the rank, so a stale result is rejected.
                if (data.GetRank(rank) != opponent)
                {
                    return "Rally_Match_Defeated";
                }

                int myRank = data.GetRank(me);
                if (myRank > 0)
                {
                    data.SetRank(myRank, opponent);
                }
                data.SetRank(rank, me);

                // When the beaten player leaves the top three, their horn record is dropped, so
                // reaching it again can be announced without waiting.
                if (myRank == 0 || myRank > 3)
                {
                    ClearPlayerHornTime(opponent);
                }

                return null;
            }
            return "Activity_NoOpen";
        }

        public async ETModel.ETTask<int> QueryRankAsync(string role)
        {
            if (Module.GetWorking(ID) is RallyMatchData data)
            {
                if (!data.IsActive)
                {
                    await LoadTopMembersAsync();
                }
                if (data.IsActive)
                {
                    // 0 means unranked; it is also returned when there is no ladder.
                    return data.GetRank(role);
                }
            }
            return 0;
        }

        public async ETModel.ETTask<ETModel.RoleFigureInfo> GetTopModelAsync()
        {
            if (Module.GetWorking(ID) is RallyMatchData data)
            {
                if (!data.IsActive)
                {
                    await LoadTopMembersAsync();
                }
                if (data.IsActive)
                {
                    var role = data.GetRank(1);
                    if (!string.IsNullOrEmpty(role))
                    {
                        var figure = new ETModel.RoleFigureInfo { Guid = role };
                        await Api.Figure.ResolveAsync(figure);
                        return figure;
                    }
                }
            }
            return null;
        }

        private void DoRankBonus(RankBonusConfigCategory category, string title, string type)
        {
            // Read by StartTime, so bonuses come from this run's ladder; each mail is dated to the
            // start of the current day.
            var records = Module.GetValue(ID, StartTime)?.GetRankRecords();
            if (records != null)
            {
                int time = ETModel.DateMgr.Game.GetDayStartTime();
                ETModel.Log.Event($"主题活动({Name}/{ID}) 进行{type}排行结算，结算时间[{GetTimeDesc(time)}]");
                foreach (RankRecord info in records)
                {
                    var bonus = category.GetRankBonus(ThemeId, info.Rank);
                    // Stops at the first record with no bonus config, and later records in the
                    // list are not paid.
                    if (bonus == null) return;

                    MailComponentSystem.Post(ETModel.Mail.Personal.Create(title, GetRankMailContent(info)).SetAttach(bonus.GetBonusList(), Name, false).SetSendTime(time), info.Guid);
                }
            }
            else
            {
                ETModel.Log.EventRed($"主题活动({Name}/{ID}) 进行{type}排行结算，未有排行数据，跳过。");
            }
        }

        /// <summary>
        /// Daily and final payouts differ only in bonus category, mail title and log label.
        /// </summary>
        private void BalanceDayRank()
        {
            DoRankBonus(RallyMatchDayBonusConfigCategory.Instance, ETModel.Mail.Localize("Mail_ActivityTitleD", Name), "每日");
        }

        private void BalanceStopRank()
        {
            DoRankBonus(RallyMatchBonusConfigCategory.Instance, GetRankMailTitle(), "最终");
        }
    }
}
