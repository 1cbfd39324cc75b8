/*
 * Holds ladder state on a timer component: teams in a list and by actor id, battles by id and by
 * attacker, balance times, a score record, and daily, weekly and scan callbacks that OnDaily,
 * OnWeekly and OnScan invoke when they are set. LadderTeamData keeps a dirty flag that score and
 * power changes set and Export clears, and it converts to and from DData. Comparer orders teams by
 * higher score, then earlier time, then guid.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class LadderComponent : ATimerComponent
    {
        public static LadderComponent Instance;
        public string HASH_KEY;
        public string TEAM_HASH_KEY;
        /// <summary>
        /// Teams and TeamDict hold the same teams in two forms; no code here keeps them in step, so
        /// anything that adds or removes a team must update both.
        /// </summary>
        public List<LadderTeamData> Teams = new List<LadderTeamData>();
        public Dictionary<long, LadderTeamData> TeamDict = new Dictionary<long, LadderTeamData>();

        public Dictionary<long, LadderBattle> Battles = new Dictionary<long, LadderBattle>();
        /// <summary>
        /// Battles are indexed here by attacker id, as RemoveBattle shows.
        /// </summary>
        public Dictionary<long, LadderBattle> Player2Battles = new Dictionary<long, LadderBattle>();

        public Action OnDailyHandler;
        public Action OnWeeklyHandler;
        public Action OnScanHandler;

        public long WeeklyBalanceTime;
        public long DailyBalanceTime;
        public DData Score;

        /// <summary>
        /// The timer reads the game clock in milliseconds.
        /// </summary>
        protected override long Now => DateMgr.Game.GetMillisecond();

        public LadderTeamData GetTeam(long actorId)
        {
            return TeamDict.TryGetValue(actorId, out LadderTeamData team) ? team : null;
        }

        public LadderBattle GetBattle(long id)
        {
            return Battles.TryGetValue(id, out LadderBattle battle) ? battle : null;
        }

        public LadderBattle GetBattleByPlayer(long actorId)
        {
            return Player2Battles.TryGetValue(actorId, out LadderBattle battle) ? battle : null;
        }

        public void RemoveBattle(long id)
        {
            // Both indexes are cleared together. The second removal uses the battle's attacker
            // because Player2Battles is keyed that way.
            if (Battles.TryGetValue(id, out LadderBattle battle))
            {
                Battles.Remove(id);
                Player2Battles.Remove(battle.Attacker);
            }
        }

        public void OnDaily()
        {
            OnDailyHandler?.Invoke();
        }

        public void OnWeekly()
        {
            OnWeeklyHandler?.Invoke();
        }

        public void OnScan()
        {
            OnScanHandler?.Invoke();
        }
    }

    public class LadderTeamData
    {
        public bool IsDirty { get; private set; }

        public string Guid;
        public int Score;
        public long Time;
        public long Power;
        public long ActorId;

        public DData Export()
        {
            DData data = new DData(6);

            data.Set("guid", Guid);
            data.Set("score", Score);
            data.Set("time", Time);
            data.Set("power", Power);
            // Exporting marks the current values as saved. ActorId is not written out, and Restore
            // rebuilds it from the guid.
            IsDirty = false;

            return data;
        }

        public void SetScore(int score, long time = 0)
        {
            Score = score;
            // A time of 0 or below stamps the game's current time.
            Time = (time > 0) ? time : DateMgr.Game.Now;
            IsDirty = true;
        }

        public void UpdateScore(int score)
        {
            // Unlike SetScore, this leaves Time untouched and marks the team dirty only when the
            // value actually changes.
            if (Score != score)
            {
                Score = score;
                IsDirty = true;
            }
        }

        public void UpdatePower(long power, long time = 0)
        {
            if (Power != power)
            {
                Power = power;
                // Time moves only when a positive time is given. An unchanged power leaves both
                // Time and the dirty flag alone.
                if (time > 0) Time = time;
                IsDirty = true;
            }
        }

        public static LadderTeamData Restore(DData data)
        {
            var t = new LadderTeamData
            {
                Guid = data.QueryString("guid"),
                Score = data.QueryInt("score"),
                Time = data.QueryLong("time"),
                Power = data.QueryLong("power"),
            };
            // ActorId is derived from the stored guid, because Export does not save it.
            t.ActorId = RadixHelper.UID(t.Guid);
            return t;
        }

        public static LadderTeamData Create(long actorId, int score, long power, long defPower, long time)
        {
            // Guid is derived from actorId, the reverse direction of the derivation in Restore.
            return new LadderTeamData
            {
                Score = score,
                Time = time,
                Power = power,
                ActorId = actorId,
                Guid = RadixHelper.UID(actorId),
            };
        }

        /// <summary>
        /// Sorts teams in ascending order of rank. For scores 120 and 100, diff 20 &gt; 0 returns
        /// -1, so 120 comes first. With equal scores, the earlier time comes first, and then the
        /// ordinal guid order decides.
        /// </summary>
        public static int Comparer(LadderTeamData lhs, LadderTeamData rhs)
        {
            long diff = lhs.Score - rhs.Score;
            if (diff != 0) return (diff > 0) ? -1 : 1;
            diff = lhs.Time - rhs.Time;
            if (diff != 0) return (diff < 0) ? -1 : 1;
            diff = string.CompareOrdinal(lhs.Guid, rhs.Guid);
            return (diff < 0) ? -1 : 1;
        }
    }

    public class LadderBattle
    {
        public long ID;
        public int BalanceScore;
        public bool IsRobot;

        public long Attacker;
        public long Defender;
        public long BeginTime;
        public long FinishTime;
        public long Winner;
        public int Vary;
        public DData Record;

        /// <summary>
        /// A Winner of 0 means no winner has been set yet.
        /// </summary>
        public bool IsFinish => Winner != 0;
    }
}
