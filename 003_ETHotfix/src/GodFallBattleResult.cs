/*
 * Push handler named "GodFallBattleResult" that applies one battle-result push to a role's
 * GodFallInfo. It reads time, score, state, round, index, win and enemy from the args, and logs a
 * before/after snapshot through TA.LogGodFallBattle. It then updates the max score and the
 * counters, and decides whether the push takes over or advances the tracked battle. Every push
 * ends up stored in LogData under the key round*100+index.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 神之陨落推送
    /// </summary>
    public class GodFallBattleResult : IPushHandler
    {
        /// <summary>
        /// 待执行的推送名称
        /// </summary>
        public override string Name => "GodFallBattleResult";


        /// <summary>
        /// 角色：role
        /// 参数：
        /// t: time
        /// s: score
        /// state: state
        /// r: round
        /// i: index
        /// w: win
        /// e: enemy
        /// </summary>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override async ETTask Run(Role role, DData args)
        {
            int time = args.QueryInt("t");
            int score = args.QueryInt("s");
            int state = args.QueryInt("state");
            int round = args.QueryInt("r");
            int index = args.QueryInt("i");
            bool win = args.QueryBoolean("w");
            string enemy = args.QueryString("e");

            // The first DData is built from GodFallInfo before any of the updates below, so it
            // records the old values. The second DData holds the incoming push.
            TA.LogGodFallBattle(role.Player,
                100,
                role.GodFallInfo.JoinTime.ToString(),
                new DData(
                    "time", role.GodFallInfo.Time,
                    "score", role.GodFallInfo.Score,
                    "state", role.GodFallInfo.LogState,
                    "round", role.GodFallInfo.NowRound,
                    "index", role.GodFallInfo.NowTeam
                    ),
                new DData(
                    "time", time,
                    "score", score,
                    "state", state,
                    "round", round,
                    "index", index,
                    "win", win,
                    "enemy", enemy
                    )
                );

            // MaxScore, BattleCount and WinCount are updated for every push, whatever its state.
            role.GodFallInfo.MaxScore = Math.Max(role.GodFallInfo.MaxScore, score);
            role.GodFallInfo.BattleCount += 1;
            if (win)
            {
                role.GodFallInfo.WinCount += 1;
            }

            if (role.GodFallInfo.LogData == null)
            {
                role.GodFallInfo.LogData = new DData();
            }

            // A higher state replaces the tracked round and team and clears LogData. Score and
            // Time move only when the pushed time is not earlier than the stored Time.
            if (state > role.GodFallInfo.LogState)
            {
                //第一次推送，用于记录进入过什么战局，并接手此次维护的战局
                role.GodFallInfo.LogState = state;
                role.GodFallInfo.NowRound = round;
                role.GodFallInfo.NowTeam = index;
                if (role.GodFallInfo.Time <= time)
                {
                    role.GodFallInfo.Score = score;
                    role.GodFallInfo.Time = time;
                }

                // LogData is cleared before the SetData call below, so the new state's log starts
                // with this push.
                role.GodFallInfo.LogData.Clear();
            }
            else if (state == role.GodFallInfo.LogState)
            {
                //记录当前场，到达的最远层
                if (role.GodFallInfo.NowRound < round || role.GodFallInfo.NowRound == round && role.GodFallInfo.NowTeam < index)
                {
                    role.GodFallInfo.NowRound = round;
                    role.GodFallInfo.NowTeam = index;
                    if (role.GodFallInfo.Time <= time)
                    {
                        role.GodFallInfo.Score = score;
                        role.GodFallInfo.Time = time;
                    }
                }
            }

            // Keys stay unique per round and index while index is below 100. For example, round 3
            // with index 2 gives the key "302".
            role.GodFallInfo.LogData.SetData((round * 100 + index).ToString(), args);
            role.GodFallInfo.LogData = role.GodFallInfo.LogData;
        }
    }
}
