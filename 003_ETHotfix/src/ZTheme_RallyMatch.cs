/*
 * Runs a seven-slot challenge ladder for one theme, seeded from the top power ranking, where a
 * player takes a slot by defeating its holder. Each scheduler step mails daily rank rewards, and
 * the final stop mails the final rewards. Seeding starts in the background when the module starts.
 * Every query method also seeds on demand while the working data for this ID is not yet active.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ZTheme_RallyMatch : AZoneThemeModuleHandler<RallyMatchModule>
    {
        protected override string ModuleName => "RallyMatch";

        protected override void OnStep(TimeScheduler scheduler)
        {
            base.OnStep(scheduler);
            // Every scheduler step pays out the daily ranking.
            BalanceDayRank();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            base.OnStop(scheduler);
            // The base call stops the module before the final payout, which reads records through
            // GetValue with StartTime rather than through the working data.
            BalanceStopRank();
        }

        protected override void OnStartModule()
        {
            // Fire-and-forget, so OnStart returns before the ladder is seeded.
            StartModuleAsync().Coroutine();
        }

        private async ETVoid StartModuleAsync()
        {
            await LoadTopMembersAsync();
        }

        private async ETTask LoadTopMembersAsync()
        {
            var data = Module.GetWorking(ID);
            if (!data.IsActive)
            {
                // Asks for exactly seven entries; QueryTopAsync returns null unless it finds at
                // least that many.
                var members = await QueryTopAsync(7);

                if (members == null)
                {
                    Log.EventRed($"主题活动({Name}/{ID}) 加载战力排行榜的玩家数量小于7个");
                    return;
                }

                // Checked again because the data may have been activated while the query was
                // awaited, and seeding must not overwrite it then.
                if (!data.IsActive)
                {
                    for (int i = 0; i < members.Count; i++)
                    {
                        // Ranks are 1-based in the order returned, so members[0] takes slot 1 and
                        // members[6] slot 7.
                        data.SetRank(i + 1, members[i].Guid);
                    }
                }
            }
        }

        public async ETTask<IList<IRankEntry>> QueryTopAsync(int num)
        {
            // Type 1001 is the power ranking; its result is used only when it already holds at
            // least num entries.
            var power1001 = await Api.Rank.QueryTopRecordsAsync(1001, num);
            if (power1001 != null && power1001.Length >= num)
            {
                return power1001;
            }

            // Otherwise message 9022 asks every dist for its top entries, and all returned lists
            // are merged into one list capped at num and ordered by Score. With num 7 and three
            // dists returning five each, only seven of the fifteen remain.
            var response = await Api.Zone.SendDists(9022, new DData("type", 7, "num", num));
            var map = new LimitSortedList<IRankEntry>(num, v => (ulong)v.Score, false);
            foreach (var one in response)
            {
                var list = one.Value.QueryArray<RankMember>("list", false);
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        map.Add(item);
                    }
                }
            }

            // Fewer than num merged entries gives null, and the caller then leaves the ladder
            // unseeded.
            if (map.Count >= num)
            {
                return map;
            }

            return null;
        }

        public async ETTask<List<RoleFigureInfo>> GetTopListAsync()
        {
            // Returns null when the activity is not working, the data is missing or seeding did
            // not activate it. Otherwise it returns one figure per rank record, resolved in one
            // batch call.
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null)
                {
                    if (!data.IsActive)
                    {
                        await LoadTopMembersAsync();
                    }

                    if (data.IsActive)
                    {
                        var guids = data.GetRankRecords();
                        var infos = new List<RoleFigureInfo>(guids.Length);
                        foreach (var one in guids)
                        {
                            var item = (string)one.Guid;
                            infos.Add(new RoleFigureInfo
                            {
                                ActorId = RadixHelper.UID(item),
                                Guid = item
                            });
                        }

                        await Api.Figure.ResolveAsync(infos);
                        return infos;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null on success or a localization key naming the failure. The slot must still be
        /// held by the named opponent; otherwise the challenge is stale and fails with
        /// Rally_Match_Defeated.
        /// </summary>
        public string DefeatOpponent(string me, int rank, string opponent)
        {
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null && data.IsActive)
                {
                    if (data.GetRank(rank) != opponent)
                    {
                        return "Rally_Match_Defeated";
                    }

                    // Swap example: if me holds slot 5 and beats the holder of slot 2, the
                    // opponent moves to 5 and me to 2. If me has no slot (rank 0), the opponent
                    // gets no slot back.
                    var myRank = data.GetRank(me);
                    if (myRank > 0)
                    {
                        data.SetRank(myRank, opponent);
                    }

                    data.SetRank(rank, me);
                    return null;
                }
            }

            return "Activity_NoOpen";
        }

        public async ETTask<DData> GetTeamAsync(int rank)
        {
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null)
                {
                    if (!data.IsActive)
                    {
                        await LoadTopMembersAsync();
                    }

                    if (data.IsActive)
                    {
                        // An empty slot yields Team_Query_Null, and so does a missing challenge
                        // team.
                        var guid = data.GetRank(rank);
                        if (string.IsNullOrEmpty(guid))
                        {
                            return ResponseUtil.CommonError("Team_Query_Null");
                        }

                        var opponent = await Api.Player.GetTeamAsync(guid, TeamType.Challenge);
                        if (opponent == null)
                        {
                            return ResponseUtil.CommonError("Team_Query_Null");
                        }

                        // The response always carries the opponent team; the nameplate with icon,
                        // name and frame is added only when a figure is found.
                        var response = new DData(2);
                        var figure = await Api.Figure.GetAsync(guid);
                        if (figure != null)
                        {
                            var nameplate = new DData(3);
                            nameplate.Set("icon", figure.QueryInt("ic", 0));
                            nameplate.Set("name", figure.QueryString("n"));
                            nameplate.Set("frame", figure.QueryInt("hf"));
                            response.Add("figure", nameplate);
                        }
                        response.Add("opponent", opponent);
                        return response;
                    }
                }
            }

            return ResponseUtil.CommonError("Activity_NoOpen");
        }

        /// <summary>
        /// Returns the role's slot, or 0 when the activity is not working or the ladder cannot be
        /// seeded.
        /// </summary>
        public async ETTask<int> QueryRankAsync(string role)
        {
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null)
                {
                    if (!data.IsActive)
                    {
                        await LoadTopMembersAsync();
                    }

                    if (data.IsActive)
                    {
                        return data.GetRank(role);
                    }
                }
            }

            return 0;
        }

        public async ETTask<RoleFigureInfo> GetTopModelAsync()
        {
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null)
                {
                    if (!data.IsActive)
                    {
                        await LoadTopMembersAsync();
                    }

                    if (data.IsActive)
                    {
                        // Slot 1 holds the top model; the method returns null when that slot is
                        // empty.
                        var guid = data.GetRank(1);
                        if (!string.IsNullOrEmpty(guid))
                        {
                            var figure = new RoleFigureInfo { Guid = guid };
                            await Api.Figure.ResolveAsync(figure);
                            return figure;
                        }
                    }
                }
            }

            return null;
        }

        private void DoRankBonus(RankBonusConfigCategory category, string title, string type)
        {
            // Reads this run's records for ID and StartTime; a missing value or record list is
            // logged and skipped.
            var list = Module.GetValue(ID, StartTime)?.GetRankRecords();
            if (list != null)
            {
                var time = DateMgr.Game.GetDayStartTime();
                Log.Event($"主题活动({Name}/{ID}) 进行{type}排行结算，结算时间[{GetTimeDesc(time)}]");
                foreach (var record in list)
                {
                    // Rewards are looked up per theme and rank. The loop stops at the first record
                    // whose rank has no bonus row, so every later record gets no mail.
                    var config = category.GetRankBonus(ThemeId, record.Rank);
                    if (config == null)
                    {
                        break;
                    }

                    // Each mail is stamped with the start of the current game day as its send
                    // time.
                    var mail = Mail.Personal.Create(title, GetRankMailContent(record))
                        .SetAttach(config.GetBonusList(), Name, false).SetSendTime(time);
                    MailComponentSystem.Post(mail, record.Guid);
                }
            }
            else
            {
                Log.EventRed($"主题活动({Name}/{ID}) 进行{type}排行结算，未有排行数据，跳过。");
            }
        }

        /// <summary> 集结赛排名(每日) </summary>
        public void BalanceDayRank()
        {
            // The daily payout uses the daily bonus table and a title built from the activity
            // name.
            DoRankBonus(RallyMatchDayBonusConfigCategory.Instance, Mail.Localize("Mail_ActivityTitleD", Name), "每日");
        }

        /// <summary> 集结赛排名(最终) </summary>
        public void BalanceStopRank()
        {
            // The final payout uses the final bonus table and the handler's rank mail title.
            DoRankBonus(RallyMatchBonusConfigCategory.Instance, GetRankMailTitle(), "最终");
        }
    }
}
