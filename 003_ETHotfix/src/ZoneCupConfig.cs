/*
 * Holds the fixed settings for a weekly cup event: entrant and group counts, round counts, score
 * and vote-coin amounts, and bracket slot orderings. CreateTimer builds a weekly ChainTimer with a
 * node for each phase, from Begin through the score race and its six vote/play/done cycles to the
 * final race and Finish. StartClient takes that schedule, adds a handler and options, and starts
 * it. Each call builds a new timer. Small helpers pack a group and index into one vote key, map
 * final rounds onto the shared round count, and scale vote coin.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class ZoneCupConfig
    {
        public const bool Enable = false;
        public const string StartTime = "20240915000000";

        public const int InitScore = 1000;
        public const int MembersNum = 256;
        public const int FinalMembersNum = 64;
        public const int GroupNum = 8;
        public const int FinalGroup = 8;
        public const int ScoreRounds = 6;
        public const int FinalRounds = 6;

        public const int VoteRoundCoin = 50;
        public const int VoteCostCoin = 10;
        public const int MaxVoteCoin = 1000;
        public const int VoteRounds = 6;
        /// <summary>
        /// 6 score rounds plus 6 final rounds gives 12 rounds in all.
        /// </summary>
        public const int TotalVoteRounds = ScoreRounds + FinalRounds;

        public const int WinScore = 10;
        public const int LoseScore = 1;
        public const int WinningScore = 1;
        public const int FinalWinScore = 50;
        public const int FinalLoseScore = 1;
        public const int FinalExtraScore = 200;

        public static bool Reloadable = false;
        /// <summary>
        /// Lists 0 to 7 in 3-bit reversed order; for example 1 (001) becomes 4 (100).
        /// </summary>
        public static readonly int[] SlotOrder = new[] { 0, 4, 2, 6, 1, 5, 3, 7 };
        /// <summary>
        /// Pairs even slots both ways, 0 with 2 and 4 with 6. Odd slots have no entry, so the
        /// indexer throws on them.
        /// </summary>
        public static readonly Dictionary<int, int> SemifinalSlotMap = new Dictionary<int, int>()
        {
            { 0, 2 },
            { 2, 0 },
            { 4, 6 },
            { 6, 4 },
        };

        public static ChainTimer StartClient(Action<ChainTimer> handler)
        {
            var timer = CreateTimer();
            // The 90 passed to SetOffset is the only setting that differs from the shared
            // schedule; the handler gets the timer itself.
            timer.SetHandler(handler)
                .SetOffset(90)
                .ConfigDebug(true)
                .ConfigSkipLoop(true)
                .ConfigSkipNode(true)
                .Start();
            return timer;
        }

        public static ChainTimer CreateTimer()
        {
            var timer = ChainTimer.Create(nameof(ZoneCup));
            // The whole node schedule below repeats once a week, counted from StartTime.
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly);

            timer.AddNode(0, ZoneCupState.Begin);

            // The score race opens 11 hours (39600 seconds) into the cycle.
            timer.AddNode(11 * 3600, ZoneCupState.ScoreRace)
                .AppendNode(10 * 60, ZoneCupState.ScoreMatched)
                .AppendNode(5 * 60, ZoneCupState.ScoreRunMatch2)
                .AppendNode(5 * 60, ZoneCupState.ScoreRunMatch3)
                .AppendNode(5 * 60, ZoneCupState.ScoreRunMatch4)
                .AppendNode(5 * 60, ZoneCupState.ScoreRunMatch5)
                .AppendNode(5 * 60, ZoneCupState.ScoreRunMatch6);

            // The appended gaps in each cycle are 120, 90 and 10 seconds, so one vote/play/done
            // cycle spans 220 seconds.
            timer.AddNode(12 * 3600, ZoneCupState.ScoreVote1)
                .AppendNode(2 * 60, ZoneCupState.ScorePlay1)
                .AppendNode(90, ZoneCupState.ScoreDone1)
                .AppendNode(10, ZoneCupState.ScoreVote2)
                .AppendNode(2 * 60, ZoneCupState.ScorePlay2)
                .AppendNode(90, ZoneCupState.ScoreDone2)
                .AppendNode(10, ZoneCupState.ScoreVote3)
                .AppendNode(2 * 60, ZoneCupState.ScorePlay3)
                .AppendNode(90, ZoneCupState.ScoreDone3)
                .AppendNode(10, ZoneCupState.ScoreVote4)
                .AppendNode(2 * 60, ZoneCupState.ScorePlay4)
                .AppendNode(90, ZoneCupState.ScoreDone4)
                .AppendNode(10, ZoneCupState.ScoreVote5)
                .AppendNode(2 * 60, ZoneCupState.ScorePlay5)
                .AppendNode(90, ZoneCupState.ScoreDone5)
                .AppendNode(10, ZoneCupState.ScoreVote6)
                .AppendNode(2 * 60, ZoneCupState.ScorePlay6)
                .AppendNode(90, ZoneCupState.ScoreDone6)
                .AppendNode(10, ZoneCupState.ScoreFinish);

            // 3天后开始决赛
            timer.AddNode(3 * 86400 + 11 * 3600, ZoneCupState.FinalRace);

            // 3 * 86400 + 12 * 3600 = 302400 seconds, an hour after FinalRace is added.
            timer.AddNode(3 * 86400 + 12 * 3600, ZoneCupState.FinalVote1)
                .AppendNode(2 * 60, ZoneCupState.FinalPlay1)
                .AppendNode(90, ZoneCupState.FinalDone1)
                .AppendNode(10, ZoneCupState.FinalVote2)
                .AppendNode(2 * 60, ZoneCupState.FinalPlay2)
                .AppendNode(90, ZoneCupState.FinalDone2)
                .AppendNode(10, ZoneCupState.FinalVote3)
                .AppendNode(2 * 60, ZoneCupState.FinalPlay3)
                .AppendNode(90, ZoneCupState.FinalDone3)
                .AppendNode(10, ZoneCupState.FinalVote4)
                .AppendNode(2 * 60, ZoneCupState.FinalPlay4)
                .AppendNode(90, ZoneCupState.FinalDone4)
                .AppendNode(10, ZoneCupState.FinalVote5)
                .AppendNode(2 * 60, ZoneCupState.FinalPlay5)
                .AppendNode(90, ZoneCupState.FinalDone5)
                .AppendNode(10, ZoneCupState.FinalVote6)
                .AppendNode(2 * 60, ZoneCupState.FinalPlay6)
                .AppendNode(90, ZoneCupState.FinalDone6);

            // Added on the timer, not on the final chain above.
            timer.AppendNode(10, ZoneCupState.Finish);

            return timer;
        }

        public static (int group, int index) ParseVoteIndex(int value)
        {
            // The low 4 bits hold the group and the rest hold the index. For example, 83 gives (83
            // & 15 = 3, 83 >> 4 = 5).
            return (value & 0xF, value >> 4);
        }

        public static int BuildVoteIndex(int group, int index)
        {
            // Undoes ParseVoteIndex: (3, 5) gives 3 + 80 = 83. The group must be between 0 and 15,
            // or it spills into the index bits.
            return (group + (index << 4));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetFinalRound(int round) => round + ScoreRounds;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetWinVoteCoin(int num) => num * 3 / 2;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetLoseVoteCoin(int num) => num / 2;
    }
}
