/*
 * Runs the ladder arena. Awake sets the singleton and hash keys. Init loads the balance times and
 * saved teams from Redis, settles days and seasons missed while offline, and starts the daily,
 * weekly and scan timers. Roles join with 1000 points and get five opponents matched by score. A
 * battle opens in BeginBattle and is scored in FinishBattle/BalanceBattle, which move both teams'
 * scores, the rank board and the "p1" record logs. Teams (kept sorted, rank = index + 1) and
 * TeamDict (by actor id) always hold the same teams, and Battles and Player2Battles hold the open
 * battles. Init must finish before the timer events do anything, because they return early while
 * Teams is null.
 */
using System.Collections.Generic;
using ETModel;
using System.Diagnostics;
using System.Linq;


namespace ETHotfix
{
	public static partial class LadderComponentSystem
	{
	    /// <summary>
	    /// Number of opponents in a match list. Integer division makes MATCH_COUNT / 2 = 2, so
	    /// Match takes up to 2 opponents from above the role's rank and fills the remaining 3 (or
	    /// more) from below.
	    /// </summary>
	    private const int MATCH_COUNT = 5;

	    /// <summary>
	    /// 初始化..
	    /// </summary>
	    /// <param name="self"></param>
	    public static void Awake(this LadderComponent self)
	    {
	        // Static handle that the battle commands below use
	        // (LadderComponent.Instance.BeginBattle), so only the last awakened component is
	        // reachable through it.
	        LadderComponent.Instance = self;
	        // Init and the saves read these hash keys; no file names them, so they take the
	        // per-dist form that the other dist components use.
	        self.HASH_KEY = RedisConst.DIST_KEY("Ladder");
	        self.TEAM_HASH_KEY = RedisConst.DIST_KEY("LadderTeam");
	        // Awake only wires the handlers; Init, which touches Redis and the timers, is awaited
	        // separately.
	        Load(self);
	    }

	    /// <summary>
	    /// 挂上定时器回调（重载后重新挂）
	    /// </summary>
	    public static void Load(this LadderComponent self)
	    {
	        // Points the handlers at the event methods near the end of the class. Each of those
	        // methods returns early until Init has created Teams.
	        self.OnDailyHandler = self.OnDailyEvent;
	        self.OnWeeklyHandler = self.OnWeeklyEvent;
	        self.OnScanHandler = self.OnScanEvent;
	    }

	    /// <summary>
	    /// 加载..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <returns></returns>
        public static async ETTask Init(this LadderComponent self)
        {
            // Nothing is stored on a first run. The balance times then start at the current day
            // and week starts and are saved, so the TryBalance calls below find nothing to settle.
            var data = await Redis.COMMON.LoadDDataAsync(self.HASH_KEY);
            if (data == null || data.Count <= 0)
            {
                self.DailyBalanceTime = DateMgr.Game.GetDayStartTime();
                self.WeeklyBalanceTime = DateMgr.Game.GetWeekStartTime();
                await self.SaveAsync();
            }
            else
            {
                // Restores the last settled day and week starts. TryBalanceDaily and
                // TryBalanceWeekly compare them with the current starts to find missed periods.
                self.DailyBalanceTime = data.QueryLong("bt_daily");
                self.WeeklyBalanceTime = data.QueryLong("bt_weekly");
            }
            var TeamData = await Redis.COMMON.LoadDDataAsync(self.TEAM_HASH_KEY);
            // Both collections are rebuilt together. The restoring AddTeam adds to each, and
            // TeamDict.Add throws if two stored teams share an actor id.
            self.Teams = new List<LadderTeamData>();
            self.TeamDict = new Dictionary<long, LadderTeamData>();
            if (TeamData != null)
            {
                foreach (var kv in TeamData)
                {
                    // Each hash value is one team's export, which SaveTeamAsync writes under the
                    // team's Guid.
                    self.AddTeam(kv.Value as DData);
                }
                // Sorted once after every team is loaded, because the restoring AddTeam does not
                // sort.
                self.Teams.SortQ(LadderTeamData.Comparer);
            }
            // Settles missed days and a missed season before any timer is started, so the first
            // timer tick sees up-to-date times.
            await self.TryBalanceDaily();
            await self.TryBalanceWeekly();
            int now = DateMgr.Game.Now;
            int dayTime = DateMgr.Game.GetDayStartTime(now);
            // Delay until the next day start, in seconds. At 10 hours past the day start (36000 s)
            // this gives 86400 - 36000 = 50400 s, after which the timer repeats every 86400000 ms.
            // Exactly at a day start the delay is 0.
            int time = now == dayTime ? 0 : dayTime + 86400 - now;
            self.Repeat(time * 1000, 86400000, self.OnDaily);
            var weeklyTime = DateMgr.Game.GetWeekStartTime();
            // The same calculation for the week, with 604800 s per week and a 604800000 ms period.
            time = now == weeklyTime ? 0 : weeklyTime + 604800 - now;
            self.Repeat(time * 1000, 604800000, self.OnWeekly);
            // The scan starts after a random delay of up to a minute and then repeats every 180000
            // ms (3 minutes). Each scan saves the dirty teams.
            time = RandomX.I.Next(60);
            self.Repeat(time * 1000, 180000, self.OnScan);
        }

		/// <summary>
		/// 卸载..
		/// </summary>
		/// <param name="self"></param>
		public static async ETTask Unload(this LadderComponent self)
        {
            // Open battles are settled before saving. They are copied to an array because
            // BalanceBattle removes each battle from Battles. With no record given, BalanceBattle
            // only removes the battle and changes no score.
            if (self.Battles.Count > 0)
            {
                LadderBattle[] battles = self.Battles.Values.ToArray();
                using (var task = MultiTask.Create())
                {
                    foreach (var battle in battles)
                    {
                        task.Add(BalanceBattle(self, battle));
                    }
                    await task.Run();
                } 
            }
            // Saves the balance times first, then only the dirty teams (check defaults to true).
            await self.SaveAsync();
            await self.SaveTeamAsync();
        }

        /// <summary>
        /// 重置..
        /// </summary>
        /// <param name="self"></param>
        [Conditional("DEBUG")]
        public static void Reset(this LadderComponent self)
        {
            // With reset true, both balances move the stored times to the current day and week
            // starts, and the weekly one also resets every team to 1000, but neither pays a bonus.
            // Being Conditional("DEBUG"), calls to this exist only in DEBUG builds.
            self.TryBalanceDaily(true).Coroutine();
            self.TryBalanceWeekly(true).Coroutine();
        }

        /// <summary>
        /// 每日结算..
        /// </summary>
        /// <param name="self"></param>
        [Conditional("DEBUG")]
        public static void Debug_DayBonus(this LadderComponent self)
        {
            // Pays the daily bonus for today's start, with the top records taken from the day
            // before.
            var now = DateMgr.Game.GetDayStartTime();
            BonusDaily(now, now - ConstTime.SecsOfDay).Coroutine();
        }

        /// <summary>
        /// 每周结算..
        /// </summary>
        /// <param name="self"></param>
        [Conditional("DEBUG")]
        public static void Debug_WeeklyBonus(this LadderComponent self)
        {
            var now = DateMgr.Game.GetWeekStartTime();
            // Pays the weekly bonus for the current week start without changing any team or stored
            // time.
            BonusWeekly(now, now - ConstTime.SecsOfDay).Coroutine();
        }


        /// <summary>
        /// 保存..
        /// </summary>
        /// <param name="self"></param>
        public static void Save(this LadderComponent self)
        {
            // Fire-and-forget: callers do not wait for the Redis write.
            self.SaveAsync().Coroutine();
        }

        /// <summary>
        /// 保存..
        /// </summary>
        /// <param name="self"></param>
        private static async ETTask SaveAsync(this LadderComponent self)
        {
            DData data = new DData();
            // These keys must match the ones Init reads back.
            data.Set("bt_daily", self.DailyBalanceTime);
            data.Set("bt_weekly", self.WeeklyBalanceTime);
            await Redis.COMMON.SafeSaveDDataAsync(self.HASH_KEY, data);
        }

        /// <summary>
        /// 保存排行数组..
        /// </summary>
        /// <param name="self"></param>
        public static void SaveTeam(this LadderComponent self, bool check = true)
        {
            self.SaveTeamAsync(check).Coroutine();
        }

        /// <summary>
        /// 保存排行数组..
        /// </summary>
        /// <param name="self"></param>
        private static async ETTask SaveTeamAsync(this LadderComponent self, bool check = true)
        {
            DData data = new DData();
            foreach (var team in self.Teams)
            {
                // With check true (the scan and Unload), only teams marked dirty are written. With
                // check false (after ResetTeams), every team is written. An empty result skips the
                // Redis call.
                if (team.IsDirty || !check)
                {
                    data.Set(team.Guid, team.Export());
                }
            }
            if(data.Count > 0)
            {
                await Redis.COMMON.SafeSaveDDataAsync(self.TEAM_HASH_KEY, data);
            }
        }

        /// <summary>
        /// 是否有效..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static bool IsValid(this LadderComponent self, long time)
        {
            // A time belongs to the current season when its week start equals WeeklyBalanceTime.
            // After the weekly balance moves WeeklyBalanceTime, every LadderInfo.Version stamped
            // in the old season stops matching.
            return DateMgr.Game.GetWeekStartTime(time) == self.WeeklyBalanceTime;
        }


        /// <summary>
        /// 报名..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <returns></returns>
        public static async ETTask<bool> Join(this LadderComponent self, Role role)
	    {
            // Locked roles get false and neither a team nor a match list.
            if(!role.IsUnlock(FunctionUnlockType.Type_33))
            {
                return false;
            }

            // Returning false means the role already joined this season and changes nothing.
            // Callers rely on this: MATCHBATTLE and After_Battle then call Match themselves, while
            // LOAD_OPPONENT and CHECKBATTLE treat true as a season that has just started for the
            // role.
            if (self.IsValid(role.LadderInfo.Version))
            {
                var team = self.GetTeam(role.ActorId);
                if(team != null)
                {
                    return false;
                }
            }
            // Stamps the role with the current season so the next Join and Sync see it as valid.
            role.LadderInfo.Version = self.WeeklyBalanceTime;

            // A team can survive from the last season, because ResetTeams keeps teams and only
            // sets them to 1000. In that case only the role's score is copied from it.
            var t = self.GetTeam(role.ActorId);
            if(t == null)
            {
                // A new team starts at 1000, with both power values taken from the TeamType_3
                // team, and is sorted in at once so Match can find its rank.
                int now = DateMgr.Game.Now;
                // 初始积分 1000
                t = self.AddTeam(role.ActorId, 1000, role.GetTeam(TeamType.TeamType_3).Power, role.GetTeam(TeamType.TeamType_3).Power, now, true);
                // 设置..
                self.SetScore(role, t.Score);

                // Puts the new team on the ladder rank board at its starting score.
                Api.Rank.TryInsert((int)RankType.Ladder, role.Guid, t.Score, now);
            }
            else
            {
                // 设置..
                self.SetScore(role, t.Score);
            }
            // Both paths rebuild the match list, so joining always leaves the role with fresh
            // opponents.
            await self.Match(role);
            return true;
	    }

        /// <summary>
        /// 设置分..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="score"></param>
        public static void SetScore(this LadderComponent self, Role role, int score)
        {
            // Keeps the role's own score in step and raises MaxScore. The extra message 38 gets
            // the rise: a MaxScore of 1200 and a score of 1250 send 50.
            role.LadderInfo.Score = score;
            if (score > role.LadderInfo.MaxScore)
            {
                int oldV = role.LadderInfo.MaxScore;
                role.LadderInfo.MaxScore = score;
                role.AddExtraMessage(38, score - oldV);
            }
        }

        /// <summary>
        /// 设置分..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="score"></param>
        public static void SetTeamScore(this LadderComponent self, Role role, int score)
        {
            // Unlike SetScore, this moves the shared team, resorts Teams and updates the rank
            // board, but leaves MaxScore unchanged. Roles without a team are ignored.
            var team = self.GetTeam(role.ActorId);
            if(team != null)
            {
                int now = DateMgr.Game.Now;
                team.SetScore(score, now);
                self.Teams.SortQ(LadderTeamData.Comparer);
                role.LadderInfo.Score = score;

                Api.Rank.TryInsert((int)RankType.Ladder, role.Guid, score, now);
            }
        }


        /// <summary>
        /// 加载..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="data"></param>
        private static LadderTeamData AddTeam(this LadderComponent self, DData data)
	    {
	        // No sort here; Init sorts after the last team is restored.
	        var team = LadderTeamData.Restore(data);
	        self.Teams.Add(team);
	        self.TeamDict.Add(team.ActorId, team);
	        return team;
	    }

	    /// <summary>
	    /// 设置排名..
	    /// </summary>
	    /// <param name="self"></param>
	    private static LadderTeamData AddTeam(this LadderComponent self, long actorId, int score, long power, long defPower, long time, bool sort = false)
	    {
	        // For an existing team only the score and time change; the power arguments are then
	        // unused.
	        var team = self.GetTeam(actorId);
	        if (team != null)
	        {
	            team.SetScore(score, time);
	        }
	        else
	        {
	            team = LadderTeamData.Create(actorId, score, power, defPower, time);
	            self.Teams.Add(team);
	            self.TeamDict.Add(team.ActorId, team);
	        }
	        if (sort)
	        {
	            self.Teams.SortQ(LadderTeamData.Comparer);
	        }
	        return team;
	    }

	    /// <summary>
	    /// 更新数据..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="role"></param>
	    /// <param name="power"></param>
	    public static void UpdatePower(this LadderComponent self, Role role, long power)
	    {
            // Only joined roles have a team to update. Teams is not resorted here.
            var team = self.GetTeam(role.ActorId);
	        if (team != null)
	        {
	            team.UpdatePower(power, 0);
	        }
	    }

	    /// <summary>
	    /// 匹配..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="role"></param>
	    /// <returns></returns>
	    public static async ETTask Match(this LadderComponent self, Role role)
	    {
	        // Relies on the role's team existing, which Join ensures. myRank is the team's index
	        // in the sorted list, so lower indices are the higher ranks.
	        var team = self.GetTeam(role.ActorId);
	        int myRank = self.Teams.IndexOf(team);
	        List<LadderTeamData> teams = self.Teams;
	        List<long> actorIds = new List<long>(MATCH_COUNT);
	        {
	            // 先上面选择..
	            List<long> ids = new List<long>();
	            // Step 1: walks upward from the rank just above the role's own and collects teams
	            // scoring at most 250 more, stopping at the first one above that. With 1000
	            // points, it stops at the first team above 1250.
	            int plusScore = team.Score + 250;
	            for (int i = myRank - 1; i >= 0; i--)
	            {
	                var t = teams[i];
	                var score = t.Score;
	                if (score > plusScore)
	                {
	                    break;
	                }
	                ids.Add(t.ActorId);
	            }
	            // Picks at random at most 2 (MATCH_COUNT / 2) of the teams found above.
	            int count = System.Math.Min(ids.Count, MATCH_COUNT / 2);
	            if (count > 0)
	            {
	                ids = RandomX.I.SelectItems(ids, count);
	                foreach (var remove in ids)
	                {
	                    actorIds.Add(remove);
	                }
	            }
	        }

	        // Step 2: if fewer than 2 were found, takes the nearest 5 teams above regardless of
	        // score, drops those already chosen, and tops the pick up to 2.
	        if (actorIds.Count < MATCH_COUNT / 2)
	        {
	            List<long> ids = new List<long>();
	            for (int i = myRank - 1; i >= 0; i--)
	            {
	                ids.Add(teams[i].ActorId);
	                if (ids.Count >= MATCH_COUNT)
	                {
	                    break;
	                }
	            }
	            foreach (var removesdf in actorIds)
	            {
	                ids.Remove(removesdf);
	            }

	            int count = System.Math.Min(ids.Count, MATCH_COUNT / 2 - actorIds.Count);
	            if (count > 0)
	            {
	                ids = RandomX.I.SelectItems(ids, count);
	                foreach (var remove in ids)
	                {
	                    actorIds.Add(remove);
	                }
	            }
	        }
	        {
	            // 再下面选择..
	            List<long> ids = new List<long>();
	            // Step 3: walks downward and collects teams scoring at least 250 less than the
	            // role, stopping at the first one below that, then fills the list toward 5.
	            int plusScore = team.Score - 250;
	            for (int i = myRank + 1, len = teams.Count; i < len; i++)
	            {
	                var t = teams[i];
	                var score = t.Score;
	                if (score < plusScore)
	                {
	                    break;
	                }
	                ids.Add(t.ActorId);
	            }
	            int count = System.Math.Min(ids.Count, MATCH_COUNT - actorIds.Count);

	            if (count > 0)
	            {
	                ids = RandomX.I.SelectItems(ids, count);
	                foreach (var remove in ids)
	                {
	                    actorIds.Add(remove);
	                }
	            }
	        }

	        // Step 4: if the list is still short, takes the nearest 10 teams below regardless of
	        // score, drops those already chosen, and fills up to 5.
	        if (actorIds.Count < MATCH_COUNT)
	        {
	            List<long> ids = new List<long>();
	            for (int i = myRank + 1, len = teams.Count; i < len; i++)
	            {
	                ids.Add(teams[i].ActorId);
	                if (ids.Count >= MATCH_COUNT * 2)
	                {
	                    break;
	                }
	            }
	            foreach (var removesdf in actorIds)
	            {
	                ids.Remove(removesdf);
	            }

	            int count = System.Math.Min(ids.Count, MATCH_COUNT - actorIds.Count);

	            if (count > 0)
	            {
	                ids = RandomX.I.SelectItems(ids, count);
	                foreach (var remove in ids)
	                {
	                    actorIds.Add(remove);
	                }
	            }
	        }

	        // Any empty slots get fresh generated ids that are not in TeamDict, so GetMatchTeam,
	        // IsJoin and LOAD_OPPONENT treat them as robots. A lone team in the ladder gets 5
	        // robots.
	        while (actorIds.Count < MATCH_COUNT)
	        {
	            actorIds.Add(IdGenerater.GenerateId(0));
	        }

	        // MatchTime also drives the 3-second cooldown in CMD_LADDER_MATCHBATTLE.
	        role.LadderInfo.LadderUnitLevel = role.GetTeam(TeamType.TeamType_3).GetAverageLevel();
	        role.LadderInfo.LadderLevel = role.Level;
	        role.LadderInfo.MatchTime = DateMgr.Game.Now;

	        role.LadderInfo.Matchs = actorIds;
	        await ETTask.CompletedTask;
	    }

	    /// <summary>
	    /// 请求所有匹配信息..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="role"></param>
	    /// <returns></returns>
	    public static async ETTask<List<DData>> GetMatchInfos(this LadderComponent self, Role role)
	    {
	        // Builds the match list lazily the first time it is requested.
	        if (role.LadderInfo.Matchs == null)
	        {
	            await self.Match(role);
	        }
	        var matchs = role.LadderInfo.Matchs;
	        int atkScore = role.LadderInfo.Score;
	        List<DData> datas = new List<DData>(MATCH_COUNT);
	        foreach (var actorId in matchs)
	        {
	            // Awaited one by one, so the result keeps the order of Matchs.
	            datas.Add(await self.GetMatchTeam(actorId, atkScore));
	        }
	        return datas;
	    }

	    /// <summary>
	    /// 请求匹配信息..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="actorId"></param>
	    /// <returns></returns>
	    public static async ETTask<DData> GetMatchTeam(this LadderComponent self, long actorId, int score = 0)
	    {
	        // Ids with no team are robots. Their score is drawn from a RandomX seeded with the id,
	        // between the viewer's score minus 250 (floored at 0) and plus 250. BalanceBattle
	        // draws a robot defender's score with the same seed and range.
	        DData data = new DData(7);
	        var team = self.GetTeam(actorId);
	        if (team == null)
	        {
	            // 无记录..
	            using (var random = RandomX.Get(actorId))
	            {
	                data.Set("actorId", actorId);
	                data.Set("score", random.Select(System.Math.Max(0, score - 250), score + 250));
	                random.SetSeed(actorId);
	                data.Set("name", BattleHelper.GetRobotName(actorId));
	                data.Set("icon", BattleHelper.GetRobotIcon(actorId));
	                data.Set("frame", BattleHelper.GetRobotFrame(actorId));
	                // Every robot is shown with power 1000.
	                data.Set("power", 1000L);
	                data.Set("isRobot", true);
                }
	        }
	        else
	        {
	            // Real opponents show their live score and power. Name, icon and frame are filled
	            // in by the Figure callback.
	            string uid = RadixHelper.UID(actorId);

	            data.Set("actorId", actorId);
	            data.Set("score", team.Score);
	            data.Set("power", team.Power);

	            await Api.Figure.ResolveAsync(uid, data, (ret, name, icon, frame) =>
	            {
	                ret.Set("name", name);
	                ret.Set("icon", icon);
	                ret.Set("frame", frame);
	            });
	        }
	        return data;
	    }



        /// <summary>
        /// 请求..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static async ETTask<int> QueryRank(this LadderComponent self, string guid, long time = 0)
        {
            // The rank board is keyed by season start, so a time of 0 means the current season.
            if (time <= 0)
            {
                time = self.WeeklyBalanceTime;
            }
            int rank = await Api.Rank.QueryIndexAsync((int)RankType.Ladder, guid, time);
            return rank;
        }



        /// <summary>
        /// 开始战斗..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="actorId"></param>
        /// <returns></returns>
        public static async ETTask<LadderBattle> BeginBattle(this LadderComponent self, Role role, long actorId, long seed)
	    {
            // Closes any battle this attacker still has open. It counts as a loss with no record,
            // so FinishBattle gives no bonus and BalanceBattle changes no score.
            await self.FinishBattle(role, false);
            // The seed becomes the battle id. A defender that has not joined makes this a robot
            // battle, which is scored only for the attacker.
            var battle = new LadderBattle
	        {
	            ID = seed,
	            Attacker = role.ActorId,
	            Defender = actorId,
	            BeginTime = DateMgr.Game.Now,
                IsRobot = !self.IsJoin(actorId),
	        };
	        self.AddBattle(battle);
	        return battle;
	    }
        private static void AddBattle(this LadderComponent self, LadderBattle battle)
	    {
	        // Battles is keyed by battle id and Player2Battles by attacker, so each attacker has
	        // at most one open battle. Defenders are not indexed.
	        self.Battles[battle.ID] = battle;
	        self.Player2Battles[battle.Attacker] = battle;
	    }

        /// <summary>
        /// 有没有报名..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="actorId"></param>
        /// <returns></returns>
        public static bool IsJoin(this LadderComponent self, long actorId)
        {
            return self.TeamDict.ContainsKey(actorId);
        }

	    /// <summary>
	    /// 结束战斗..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="role"></param>
	    /// <param name="isWin"></param>
	    /// <returns></returns>
	    public static async ETTask<LadderBattle> FinishBattle(this LadderComponent self, Role role, bool isWin, DData battleRecord = null)
	    {
	        var battle = self.GetBattleByPlayer(role.ActorId);
	        if (battle == null)
	        {
	            return null;
	        }
	        // The winner is set before balancing; BalanceBattle turns it into the attacker's score
	        // change.
	        battle.Winner = isWin ? battle.Attacker : battle.Defender;
	        battle = await self.BalanceBattle(battle, battleRecord);

            if (isWin)
            {
                // Wins get one random bonus row: an index from 0 to Count - 1 selects the row with
                // id index + 1. The bonus is given even when BalanceBattle scored nothing.
                int index = RandomX.I.Next(LadderBonusConfigCategory.Instance.Count);
                var cfg = LadderBonusConfigCategory.Instance.Get(index + 1);
                role.GiveBonus(cfg.GetBonusInfos(), "竞技场", 0);
            }
	        return battle;
	    }

	    /// <summary>
	    /// 结算..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="battle"></param>
	    /// <returns></returns>
	    private static async ETTask<LadderBattle> BalanceBattle(this LadderComponent self, LadderBattle battle, DData battleRecord = null)
	    {
            // The battle is removed first, so it never stays open, even when one of the early
            // returns below leaves it unscored.
            self.RemoveBattle(battle.ID);
            if (battleRecord == null || battleRecord.Count <= 0)
            {
                return battle;
            }
            // Battles begun in an earlier season are not scored.
            if (!self.IsValid(battle.BeginTime))
	        {
	            // 已过期..
	            return battle;
	        }
	        // Scores, rank board entries and records all use the battle's begin time.
	        battle.FinishTime = battle.BeginTime;
            if(!battle.IsFinish)
            {
                battle.Winner = battle.Defender;
            }   
            var atkData = self.GetTeam(battle.Attacker);
            // The attacker's rank before scoring, kept to report the rank change.
            int bRank = self.Teams.IndexOf(atkData) + 1;
            int atkScore = atkData.Score;
            int defRank = 0;
	        int defScore;
	        if (!battle.IsRobot)
	        {
	            var defData = self.GetTeam(battle.Defender);
	            defScore = defData.Score;
	            defRank = self.Teams.IndexOf(defData) + 1;
            }
	        else
	        {
	            // Same seed and range as GetMatchTeam, so the robot's defending score matches the
	            // one shown, as long as the attacker's score has not changed since.
	            using (var random = RandomX.Get(battle.Defender))
	            {
	                defScore = random.Select(System.Math.Max(0, atkScore - 250), atkScore + 250);
	            }
	        }
	        bool isAtkWin = battle.Winner == battle.Attacker;
	        // Always from the attacker's side. An even win at 1000 vs 1000 gives 30, and an even
	        // loss gives -11. A 1000 attacker beating a 1200 defender gains 46.
	        battle.BalanceScore = isAtkWin ? self.GetWinScore(atkScore, defScore) :
	            self.GetLoseScore(atkScore, defScore);
	        using (var task = MultiTask.Create())
	        {
	            // Both teams are updated together; the defender receives the opposite of the
	            // attacker's change.
	            task.Add(self.UpdateScore(battle, battle.Attacker, atkScore, isAtkWin, battle.BalanceScore));
	            if (!battle.IsRobot)
	            {
	                task.Add(self.UpdateScore(battle, battle.Defender, defScore, !isAtkWin, -battle.BalanceScore));
	            }
	            await task.Run();
	        }
	        // Resorted after both scores change, so the ranks read next are the new ones.
	        self.Teams.SortQ(LadderTeamData.Comparer);
            var result = await BattleResult.GetLadderBattleResult(self, battle, defScore, bRank, self.Teams.IndexOf(atkData) + 1, battle.BalanceScore, -battle.BalanceScore, isAtkWin);
            if(!battle.IsRobot)
            {
                var data = self.GetTeam(battle.Defender);
                // The defender's rank after scoring; robots have no rank and get 0.
                result.Defer.Rank = self.Teams.IndexOf(data) + 1;
            }
            else
            {
                result.Defer.Rank = 0;
            }
            result.Defer.BeforeRank = defRank;
            // Stored in the record under "LadderInfo", where After_Battle reads it back for the
            // response and the log.
            battleRecord.Set("LadderInfo", result);
            battle.Record = battleRecord;

	        using (var task = MultiTask.Create())
	        {
	            // Writes a record entry for each side that has a team: for robot battles only the
	            // attacker, and for player battles both sides, one marked as defending.
	            task.Add(self.AfterUpdateScore(battle, battle.Attacker, isAtkWin, battleRecord, false));
	            if(!battle.IsRobot)
	            {
	                task.Add(self.AfterUpdateScore(battle, battle.Defender, !isAtkWin, battleRecord, true));
	            }
	            await task.Run();
	        }
	        return battle;
	    }
	    /// <summary>
	    /// 更新分数..
	    /// </summary>
	    /// <param name="battle"></param>
	    /// <param name="actorId"></param>
	    /// <param name="score"></param>
	    /// <param name="isWinner"></param>
	    /// <param name="addScore"></param>
	    /// <returns></returns>
	    private static async ETTask UpdateScore(this LadderComponent self, LadderBattle battle, long actorId, int score, bool isWinner, int addScore)
	    {
	        var team = self.GetTeam(actorId);
	        if (team == null)
	        {
	            return;
	        }
	        // Scores never go below 0: 5 points and a change of -11 leave 0.
	        score = System.Math.Max(0, score + addScore);
	        team.SetScore(score, battle.FinishTime);

	        // Tells the team's player the new score, time and outcome, then updates the rank board
	        // at the battle time.
	        SingleComponent<PlayerComponent>.Instance.Push(actorId, "PushLadderResult", new DData("score", score, "time", battle.FinishTime, "win", isWinner));
	        await Api.Rank.TryInsertAsync((int)RankType.Ladder, team.Guid, score, battle.FinishTime);
	    }

        /// <summary>
        /// 更新分数..
        /// </summary>
        /// <param name="battle"></param>
        /// <param name="actorId"></param>
        /// <param name="isWinner"></param>
        /// <param name="battleRecord"></param>
        /// <param name="isDefend"></param>
        /// <returns></returns>
        private static async ETTask AfterUpdateScore(this LadderComponent self, LadderBattle battle, long actorId, bool isWinner, DData battleRecord, bool isDefend)
        {
            var team = self.GetTeam(actorId);
            if (team == null)
            {
                return;
            }
            // A robot has no team or figure, so its generated name and uid are logged with the
            // robot flag set.
            if (battle.IsRobot)
            {
                var name = BattleHelper.GetRobotName(battle.Defender);
                self.Record(team.Guid, name, battle.BalanceScore, 
                    battle.FinishTime, isWinner, RadixHelper.UID(battle.Defender), battleRecord, true, isDefend);
            }
            else
            {
                // The log names the other side of the battle, whichever side this team was on.
                var entityId = actorId == battle.Attacker ? battle.Defender : battle.Attacker;
                var guid = RadixHelper.UID(entityId);
                var name = await Api.Figure.GetNameAsync(guid);
                self.Record(team.Guid, name, battle.BalanceScore, battle.FinishTime, 
                    isWinner, guid, battleRecord, false, isDefend);
            }
        }

        private static void Record(this LadderComponent self, string receiver, params object[] args)
        {
            // All ladder records use the "p1" channel, which ResetTeams clears per team and
            // After_Battle loads back.
            SingleComponent<LogRecordComponent>.Instance.Record("p1", receiver, args);
        }

        /// <summary>
        /// 同步数据..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        public static void Sync(this LadderComponent self, Role role)
	    {
	        // A role from an older season keeps its score until Join moves it into the current
	        // one.
	        if (!self.IsValid(role.LadderInfo.Version))
	        {
                return;
	        }
	        var team = self.GetTeam(role.ActorId);
	        if (team != null)
	        {
	            role.LadderInfo.Score = team.Score;
	        }
	    }

	    /// <summary>
	    /// 获胜获取积分..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="atk"></param>
	    /// <param name="def"></param>
	    /// <returns></returns>
        public static int GetWinScore(this LadderComponent self, int atk, int def)
	    {
	        // Win gain. When the attacker is ahead, it falls from 30 as the gap grows, never below
	        // 10: 1200 vs 1000 gives 30 - 1.96 = 28. When the defender is ahead, it rises from 30,
	        // at most 100: 1000 vs 1200 gives (0.02 * 200)^2 + 30 = 46.
	        int result = 0;
	        if (atk >= def)
	        {
	            result = System.Math.Max(10, (int)(-1 * System.Math.Pow(0.007f * (def - atk), 2) + 30));
	        }
	        else
	        {
	            result = System.Math.Min(100, (int)System.Math.Pow(0.02f * (def - atk), 2) + 30);
	        }
	        return result;
	    }

	    /// <summary>
	    /// 失败获取积分..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <param name="atk"></param>
	    /// <param name="def"></param>
	    /// <returns></returns>
	    public static int GetLoseScore(this LadderComponent self, int atk, int def)
	    {
	        // Loss change, always negative in the cases traced. When the attacker is ahead, it is
	        // -(1.03^(0.1 * (atk - def + 50)) + 10), never below -20: 1000 vs 1000 gives -11, and
	        // 1200 vs 1000 gives -12. When the defender is ahead, it is log base 1.35 of (gap *
	        // 0.2 + 50), minus 25: a gap of 200 gives -10.
	        int result = 0;
	        if (atk >= def)
	        {
	            result = System.Math.Max(-20, (int)((System.Math.Pow(1.03f, 0.1f * -(def - atk - 50)) + 10) * -1));
	        }
	        else
	        {
	            result = (int)(System.Math.Log(((def - atk) * 0.2f + 50f), 1.35f) - 25);
	        }
	        return result;
	    }

	    /// <summary>
	    /// 尝试日结算..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <returns></returns>
	    private static async ETTask TryBalanceDaily(this LadderComponent self, bool reset = false)
	    {
	        // Does nothing if today is already settled, unless reset is set.
	        int dayTime = DateMgr.Game.GetDayStartTime();
	        if (self.DailyBalanceTime >= dayTime && !reset)
	        {
	            return;
	        }
	        Log.Info($"竞技场每日结算{dayTime}");
	        long lastTime = self.DailyBalanceTime;
            self.DailyBalanceTime = dayTime;
            if (!reset)
            {
                self.Save();
                // Pays each day start in the last 7 days that comes after the last settled one,
                // oldest first. If the last settled day was 3 days ago, the days 2 and 1 before
                // today and today are paid; older days fail lastTime < time. The new time is saved
                // first.
                int count = 7;
                while (count > 0)
                {
                    --count;
                    int time = dayTime - ConstTime.SecsOfDay * count;
                    if(lastTime < time)
                    {
                        await BonusDaily(time, time - ConstTime.SecsOfDay);
                    }
                }
            }
	    }

	    /// <summary>
	    /// 尝试周结算..
	    /// </summary>
	    /// <param name="self"></param>
	    /// <returns></returns>
	    private static async ETTask TryBalanceWeekly(this LadderComponent self, bool reset = false)
	    {
	        // Settles at most one season, the week that just ended (weekTime minus one week), even
	        // if several were missed. Teams are reset before the bonus is paid.
	        int weekTime = DateMgr.Game.GetWeekStartTime();
	        if (self.WeeklyBalanceTime >= weekTime && !reset)
	        {
	            return;
	        }
	        Log.Info($"竞技场赛季结算{weekTime}");
	        self.WeeklyBalanceTime = weekTime;
	        self.Save();
	        self.ResetTeams();
	        if (!reset)
	        {
	            await BonusWeekly(weekTime, weekTime - ConstTime.SecsOfWeek);
	        }
	    }

	    /// <summary>
	    /// 重置列表..
	    /// </summary>
	    /// <param name="self"></param>
	    private static void ResetTeams(this LadderComponent self)
	    {
	        // Every team goes back to 1000 in its current order. Each gets the last season start
	        // plus its index as its time, so three teams get start, start + 1 and start + 2.
	        int score = 1000;
	        var handler = SingleComponent<LogRecordComponent>.Instance.Get("p1");
	        int index = 0;
	        long time = self.WeeklyBalanceTime - ConstTime.SecsOfWeek;
	        foreach (var team in self.Teams)
	        {
	            long useTime = time + (index++);
	            team.SetScore(score, useTime);

	            Api.Rank.TryInsert((int)RankType.Ladder, team.Guid, score, self.WeeklyBalanceTime, useTime);

	            // Clears each team's "p1" records and pushes the new season to its player.
	            handler.Clear(team.Guid);

	            SingleComponent<PlayerComponent>.Instance.Push(team.ActorId, "PushLadderSeason");
            }
	        self.Teams.SortQ(LadderTeamData.Comparer);
	        // Saves every team, because the reset changed all of them.
	        self.SaveTeam(false);
	    }

	    /// <summary>
	    /// Removes the saved team hash and empties both collections together, keeping them in step.
	    /// </summary>
	    private static void ClearTeams(this LadderComponent self)
	    {
	        Redis.COMMON.SafeRemoveKeyAsync(self.TEAM_HASH_KEY).Coroutine();
	        self.Teams.Clear();
	        self.TeamDict.Clear();
	    }

	    /// <summary>
	    /// 每日结算..
	    /// </summary>
	    private static async ETTask BonusDaily(long bonusTime, long topTime)
        {
            // Yesterday's top 3 replace the stored record that worship reads. The old record is
            // cleared first, so a null query leaves none.
            var yesterday = await Api.Rank.QueryTopRecordsAsync((int)RankType.Ladder, 3, topTime);
            GameWorld.I.ClearYesterdayLadderRecord();
            if (yesterday != null)
            {
                GameWorld.I.SetYesterdayLadderRecord(yesterday);
            }
            await Api.Rank.BalanceRankAsync((int)RankType.Ladder, topTime, bonusTime, 1);
        }

        /// <summary>
        /// 每周结算..
        /// </summary>
        private static async ETTask BonusWeekly(long bonusTime, long topTime)
        {
            await Api.Rank.BalanceRankAsync((int)RankType.Ladder, topTime, bonusTime, 0);
        }

        // 每日事件..
        private static void OnDailyEvent(this LadderComponent self)
        {
            // Timers can fire before Init has built Teams; until then the events do nothing.
            if (self.Teams == null)
            {
                // 未加载..
                return;
            }
            self.TryBalanceDaily().Coroutine();
        }

        // 每周事件..
        private static void OnWeeklyEvent(this LadderComponent self)
        {
            if (self.Teams == null)
            {
                // 未加载..
                return;
            }
            self.TryBalanceWeekly().Coroutine();
        }

        // 扫描事件..
        private static void OnScanEvent(this LadderComponent self)
        {
            if (self.Teams == null)
            {
                // 未加载..
                return;
            }
            self.SaveTeam(true);
        }


        /// <summary>
        /// 同步版本..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_LADDER_CHECKVERSION(this LadderComponent self, Role role, DData args)
        {
            // Called only for Join's side effects: season stamp, team and fresh match.
            await self.Join(role);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 刷新玩家信息..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_LADDER_REFRESH(this LadderComponent self, Role role, DData args)
        {
            await self.Join(role);
            DData result = new DData(2);
            var mathces = role.LadderInfo.Matchs;
            if (mathces != null && mathces.Count > 0)
            {
                // In the tutorial, the first opponent becomes the fixed id 999, which GetMatchTeam
                // treats as a robot unless some team has that actor id.
                if (args?.QueryBoolean("isTutorial") == true)
                {
                    mathces[0] = 999;
                    role.LadderInfo.Matchs = mathces;
                }
            }
            result.Set("players", await self.GetMatchInfos(role));
            result.Set("rank", await self.QueryRank(role.Guid));
            return result;
        }

        /// <summary>
        /// 随机战斗玩家..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_LADDER_MATCHBATTLE(this LadderComponent self, Role role, DData args)
        {
            // Refreshes are limited to one per 3 seconds after the last match. When Join returns
            // true it has already rematched, so Match runs only when Join returned false.
            if (DateMgr.Game.Now - role.LadderInfo.MatchTime < 3)
            {
                return ResponseUtil.CommonError("Ladder_Match_TimeCool");
            }
            if (!await self.Join(role))
            {
                await self.Match(role);
            }
            DData result = new DData(1);
            result.Set("players", await self.GetMatchInfos(role));
            return result;
        }

        /// <summary>
        /// 查看队伍..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_LADDER_VIEW_TEAM(this LadderComponent self, Role role, DData args)
        {
            long actorId = args.QueryLong("actorId");
            var team = await SingleComponent<PlayerComponent>.Instance.GetPlayerTeam(actorId, TeamType.TeamType_3);
            return new DData("team", team);
        }

        /// <summary>
        /// 加载对手数据..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_LADDER_LOAD_OPPONENT(this LadderComponent self, Role role, DData args)
        {
            // A true Join means a new season or a first join, so the stored opponent is void and
            // the client gets a fresh list marked expired.
            if (await self.Join(role))
            {
                DData result = new DData();
                result.Set("expired", true);
                result.Set("players", await self.GetMatchInfos(role));
                result.Set("rank", await self.QueryRank(role.Guid));
                return result;
            }
            long actorId = args.QueryLong("actorId");
            var matchs = role.LadderInfo.Matchs;
            // Only opponents in the role's current match list may be loaded.
            if (matchs == null || !matchs.Contains(actorId))
            {
                DData result = new DData();
                result.Set("expired", true);
                result.Set("players", await self.GetMatchInfos(role));
                result.Set("rank", await self.QueryRank(role.Guid));
                return result;
            }
            // The seed and opponent are stored on the player; STARTBATTLE and BALANCEBATTLE read
            // them back as the battle id and enemy. Robot data is not sent to the client here.
            long seed = IdGenerater.GenerateId();
            bool isRobot = !self.IsJoin(actorId);
            DData opponent;
            if (isRobot)
            {
                opponent = SingleComponent<LadderHelper>.Instance.GenerateRobot(role.Player, actorId);
            }
            else
            {
                opponent = await SingleComponent<PlayerComponent>.Instance.GetPlayerTeam(actorId, TeamType.TeamType_3);
            }
            role.Player.AddBattle(BattleType.Ladder, seed, opponent);
            DData data = new DData("seed", seed);
            if (!isRobot)
            {
                data.SetData("opponent", opponent);
            }
            return data;
        }

        /// <summary>
        /// 检查战斗..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_LADDER_CHECKBATTLE(this LadderComponent self, Role role, DData args)
        {
            if (await self.Join(role))
            {
				DData result = new DData();
				result.Set("expired", true);
				result.Set("players", await self.GetMatchInfos(role));
				result.Set("rank", await self.QueryRank(role.Guid));
				return result;
            }
            // The battle is allowed while free battles remain, or while the role holds at least
            // one ladder item.
            int maxBattle = role.LadderInfo.GetMaxFreeBattleTimes();
            if (role.LadderInfo.BattleCount >= maxBattle && role.GetItemNum((int)SpItemID.Ladder) <= 0)
            {
                return ResponseUtil.CommonError("Ladder_Match_AmountEmpty");
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 开始战斗..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_LADDER_STARTBATTLE(this LadderComponent self, Role role, DData args)
        {
            // Fights the opponent stored by LOAD_OPPONENT on the server: it opens the battle, runs
            // it through BattleHelper with the player's team, and takes the outcome from logDb's
            // iswin.
            if (!self.IsValid(DateMgr.Game.Now))
            {
                return ResponseUtil.CommonError("Arena_Season_Over");
            }
            BattleType battleType = BattleType.Ladder;
            Player player = role.Player;
            long seed = player.GetBattleSeed(battleType);
            long actorId = player.GetBattleEnemy(battleType).QueryLong("ActorId");
            LadderBattle battle = await LadderComponent.Instance.BeginBattle(role, actorId, seed);
            var tryGetBattle = self.GetBattleByPlayer(role.ActorId);
            if (tryGetBattle == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData playerTeamDb = player.GetTeamDb(TeamType.TeamType_3);
            DData enemyTeamDb = player.GetBattleEnemy(battleType);
            args.Set("team", playerTeamDb);
            DData result = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(result))
            {
                return result;
            }
            DData resultDb = result.QueryData("resultDb");
            var logDb = result.QueryData("logDb");
            player.RemoveBattle(battleType);
            bool isWin = logDb.QueryBoolean("iswin");
            args.SetBoolean("isWin", isWin);
            args.SetData("logDb", logDb);
            var data = await self.After_Battle(role, args, battle, playerTeamDb, enemyTeamDb);
            data.Set("resultDb", resultDb);
            data.Set("isWin", isWin);
            role.AddThemeProg(ThemeGoalType.ArenaBattleCount, 1);
            return data;
        }
        /// <summary>
        /// Loads the opponent and fights in one request, returning the load result as-is when it
        /// fails or is marked expired. For robots, the generated opponent is added to the response.
        /// </summary>
        public static async ETTask<DData> LADDER_JUMP_BATTLE(this LadderComponent self, Role role, DData args)
        {
            long actorId = args.QueryLong("actorId");
            DData joinData = await self.CMD_LADDER_LOAD_OPPONENT(role, args);
            if (joinData == null || !ErrType.IsSuccess(joinData) || joinData.QueryBoolean("expired"))
            {
                return joinData;
            }
            DData result = await self.CMD_LADDER_STARTBATTLE(role, args);
            result.Set("seed", joinData.QueryLong("seed"));
            if (!self.IsJoin(actorId))
            {
                DData robot = SingleComponent<LadderHelper>.Instance.GenerateRobot(role.Player, actorId);
                result.SetData("opponent", robot);
            }
            return result;
        }

        /// <summary>
        /// 战斗结算..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_LADDER_BALANCEBATTLE(this LadderComponent self, Role role, DData args)
        {
            // Like STARTBATTLE, except the client reports isWin and BattleHelper checks the battle
            // with the Default kind; its result becomes the logDb.
            if (!self.IsValid(DateMgr.Game.Now))
            {
                return ResponseUtil.CommonError("Arena_Season_Over");
            }
            BattleType battleType = BattleType.Ladder;
            Player player = role.Player;
            DData loadedEnemy = player.GetBattleEnemy(battleType);
            if (loadedEnemy == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            long actorId = loadedEnemy.QueryLong("ActorId");
            long seed = player.GetBattleSeed(battleType);
            bool isWin = args.QueryBoolean("isWin");
            LadderBattle battle = await LadderComponent.Instance.BeginBattle(role, actorId, seed);
            var tryGetBattle = self.GetBattleByPlayer(role.ActorId);
            if (tryGetBattle == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData playerTeamDb = player.GetTeamDb(TeamType.TeamType_3);
            DData enemyTeamDb = player.GetBattleEnemy(battleType);
            DData result = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Default);
            if (!ErrType.IsSuccess(result))
            {
                return result;
            }
            player.RemoveBattle(battleType);
            args.SetData("logDb", result);
            var data = await self.After_Battle(role, args, battle, playerTeamDb, enemyTeamDb);
            role.AddThemeProg(ThemeGoalType.ArenaBattleCount, 1);
            return data;
        }

        private static async ETTask<DData> After_Battle(this LadderComponent self, Role role, DData args, 
            LadderBattle battle, DData playerTeam, DData enemyTeam)
        {
            Player player = role.Player;
            bool isWin = args.QueryBoolean("isWin");
            var logDb = args.QueryData("logDb");
            long clientVersion = args.QueryLong("cvr");
            // Battles past the free count cost one ladder item and mark the battle with Vary 1,
            // which goes to the battle log.
            int maxBattle = role.LadderInfo.GetMaxFreeBattleTimes();
            if (role.LadderInfo.BattleCount >= maxBattle)
            {
                role.CostItem((int)SpItemID.Ladder, 1, "竞技场", true);
                battle.Vary = 1;
            }
            role.LadderInfo.BattleCount ++;
            role.LadderInfo.SeasonBattleCount++;
            role.AddDailyTaskProg(DailyTaskGoalType.ArenaBattleCount, 1);
            role.AddThemeProg(ThemeGoalType.CopyChallenge, 1);
            if (isWin)
            {
                role.AddTaskRecord(TaskKind.ArenaWinTime, 1);
                role.AddWeeklyTaskProg(WeeklyTaskGoalType.ArenaWinCount, 1);
                role.AddThemeProg(ThemeGoalType.ArenaWinCount, 1);

                role.AddExtraMessage(58);
            }
            // Scores the battle with the log as its record. The Join check that follows rematches
            // the role after every battle.
            battle = await self.FinishBattle(role, isWin, logDb);
            if (!await self.Join(role))
            {
                await self.Match(role);
            }
            player.AddGlobalAttrRecord(GlobalAttrRequire.LadderBattle, 1);
            var bonus = player.Role.ExportBonus();
            // Reads back the result BalanceBattle stored under "LadderInfo".
            var result = battle.Record.Query<BattleResult>("LadderInfo");
            TA.LogBattleLadder(role, true, RadixHelper.UID(battle.ID), isWin, battle.Vary, result);
            
            DData response = new DData();
            response.Set("result", result);
            response.Set("bonus", bonus);
            response.Set("records", await SingleComponent<LogRecordComponent>.Instance.LoadRecords(role, "p1", clientVersion));
            return response;
        }

		/// <summary>
		/// 入驻队伍..
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static ETTask<DData> CMD_LADDER_TEAM_COPY(this LadderComponent self, Role role, DData args)
        {
            // Does nothing and reports success.
            return ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 兑换挑战次数..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_LADDER_CHALLENGE_BUY(this LadderComponent self, Role role, DData args)
        {
            // Purchases are capped per role by GetLadderPayCount, at 20 diamonds per ladder item:
            // buying 3 costs 60.
            int amount = args.QueryInt("Amount");
            if (amount <= 0)
            {
                return ResponseUtil.CommonError("Ladder_Challenge_NoEnough");
            }
            int max = RoleExtension.GetLadderPayCount(role);
            if (role.LadderInfo.BuyCount + amount > max)
            {
                return ResponseUtil.CommonError("Ladder_Challenge_NoEnough");
            }
            const int price = 20;
            int cost = amount * price;
            if (!role.CheckDiamond(cost))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }
            role.LadderInfo.BuyCount += amount;
            role.UseDiamond(cost, "兑换挑战令");
            role.GiveBonus((int)SpItemID.Ladder, amount, "兑换挑战令", 1);
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 领取赛季奖励..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <returns></returns>
        public static async ETTask<DData> LADDER_WEEKLY_BONUS(this LadderComponent self, Role role)
        {
            // Grants every weekly row whose NeedValue the season battle count has reached and that
            // has not been claimed yet.
            foreach (var cfg in LadderWeeklyBonusConfigCategory.Instance.Values)
            {
                if (role.LadderInfo.SeasonBattleCount >= cfg.NeedValue && !role.LadderInfo.IsWeeklyReward(cfg.Id))
                {
                    role.LadderInfo.SetWeeklyReward(cfg.Id);
                    role.GiveBonus(cfg.BonusId1, cfg.BonusNum1, "竞技每周奖励新", 0);
                }
            }
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 膜拜前三名..
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> LADDER_WORSHIP(this LadderComponent self, Role role, DData args)
        {
            // Each listed rank that is in yesterday's top record and not yet worshipped gives 30
            // rations: ranks 1 and 2 give 60. If none qualify, it returns an error.
            var tops = args.QueryIntList("top", false);
            int num = 0;
            for (int i = 0; i < tops.Count; i++)
            {
                int r = tops[i];
                if (!role.LadderInfo.IsWorshipReward(r) && GameWorld.I.CheckYesterdayLadderRecord(r))
                {
                    num += 30;
                    role.LadderInfo.SetWorshipReward(r);
                }
            }
            if (num <= 0)
            {
                return ResponseUtil.CommonError("");
            }
            role.GiveBonus((int)SpItemID.Ration, num, "竞技膜拜", 0);
            return new DData("num", num);
        }
    }
}
