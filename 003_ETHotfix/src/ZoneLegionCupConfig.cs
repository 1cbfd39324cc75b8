/*
 * Holds the fixed tuning for a legion cup that has only five final rounds, and builds its weekly
 * ChainTimer schedule from ZoneLegionCupState values. StartClient attaches a handler to a fresh
 * schedule and starts it. A vote selection packs a group and an index into one int, and the coin
 * helpers scale a stake on a win or a loss.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class ZoneLegionCupConfig
    {
        public const bool Enable = false;
        public const string StartTime = "20250302000000";

        public const int InitScore = 1000;
        public const int MembersNum = 16;
        public const int FinalMembersNum = 16;
        public const int FinalGroup = 8;
        public const int FinalRounds = 5;

        public const int VoteRoundCoin = 50;
        public const int VoteCostCoin = 10;
        public const int MaxVoteCoin = 1000;
        public const int VoteRounds = 5;
        /// <summary>
        /// Equals 5, matching the five final vote entries after the zero entry in
        /// ZoneLegionCupState.VoteStates.
        /// </summary>
        public const int TotalVoteRounds = FinalRounds;

        public const int WinningScore = 1;
        public const int FinalWinScore = 50;
        public const int FinalLoseScore = 1;
        public const int FinalExtraScore = 200;

        public static bool Reloadable = false;
        public static readonly int[] SlotOrder = new[] { 0, 1 };
        public static readonly int[] FinalSlotOrder = new[] { 0, 4, 2, 6, 1, 3, 5, 7 };

        public static ChainTimer StartClient(Action<ChainTimer> handler)
        {
            var timer = CreateTimer();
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
            var timer = ChainTimer.Create(nameof(ZoneLegionCup));
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly);

            timer.AddNode(0, ZoneLegionCupState.Begin);

            timer.AddNode(12 * 3600, ZoneLegionCupState.FinalRace);

            // Each final round gaps 120 seconds from vote to play, 150 from play to result and 10
            // to the next vote, so a round takes 280 seconds and five rounds take 1400.
            timer.AddNode(13 * 3600, ZoneLegionCupState.FinalVote1)
                .AppendNode(2 * 60, ZoneLegionCupState.FinalPlay1)
                .AppendNode(150, ZoneLegionCupState.FinalDone1)
                .AppendNode(10, ZoneLegionCupState.FinalVote2)
                .AppendNode(2 * 60, ZoneLegionCupState.FinalPlay2)
                .AppendNode(150, ZoneLegionCupState.FinalDone2)
                .AppendNode(10, ZoneLegionCupState.FinalVote3)
                .AppendNode(2 * 60, ZoneLegionCupState.FinalPlay3)
                .AppendNode(150, ZoneLegionCupState.FinalDone3)
                .AppendNode(10, ZoneLegionCupState.FinalVote4)
                .AppendNode(2 * 60, ZoneLegionCupState.FinalPlay4)
                .AppendNode(150, ZoneLegionCupState.FinalDone4)
                .AppendNode(10, ZoneLegionCupState.FinalVote5)
                .AppendNode(2 * 60, ZoneLegionCupState.FinalPlay5)
                .AppendNode(150, ZoneLegionCupState.FinalDone5);

            timer.AppendNode(10, ZoneLegionCupState.Finish);

            return timer;
        }

        /// <summary>
        /// The low 4 bits hold the group: BuildVoteIndex(2, 3) gives 2 + 48 = 50, and 50 parses
        /// back to (2, 3). A group must stay within 0 to 15 to round-trip.
        /// </summary>
        public static (int group, int index) ParseVoteIndex(int value)
        {
            return (value & 0xF, value >> 4);
        }

        public static int BuildVoteIndex(int group, int index)
        {
            return (group + (index << 4));
        }

        /// <summary>
        /// Identity, since no score rounds come before the finals here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetFinalRound(int round) => round;
        /// <summary>
        /// A stake of 7 returns 10 on a win and 3 on a loss, by integer division.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetWinVoteCoin(int num) => num * 3 / 2;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetLoseVoteCoin(int num) => num / 2;
    }
}
