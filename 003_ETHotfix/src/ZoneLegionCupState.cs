/*
 * Encodes legion cup states as ints with the same layout as the cup states, but only final rounds
 * are used. Phase states 0 to 15 carry no round bits. Otherwise 0xF000 holds the final round, and
 * 0x10, 0x20 and 0x40 mark vote, play and result. The helpers test those bits and turn a state
 * into a round number, which here equals the final round.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 0x10 竞猜标志，0x20 对战标志，0x40 赛果标志
    /// 0xF000 决赛回合
    /// 不含回合位时为阶段状态（0-15）
    /// </summary>
    public class ZoneLegionCupState
    {
        public const int Null = 0x00;
        public const int Begin = 0x01;
        public const int FinalRace = 0x0B;
        public const int Finish = 0x0F;

        /// <summary>
        /// Indexed by round: entry 0 is the no-round value and entries 1 to 5 are the vote states,
        /// so VoteStates[GetRound(FinalVote3)] is FinalVote3.
        /// </summary>
        public static readonly int[] VoteStates = new[]
        {
            0x000,
            0x1010, 0x2010, 0x3010, 0x4010, 0x5010,
        };

        public const int FinalVote1 = 0x1010;
        public const int FinalVote2 = 0x2010;
        public const int FinalVote3 = 0x3010;
        public const int FinalVote4 = 0x4010;
        public const int FinalVote5 = 0x5010;

        public const int FinalPlay1 = 0x1020;
        public const int FinalPlay2 = 0x2020;
        public const int FinalPlay3 = 0x3020;
        public const int FinalPlay4 = 0x4020;
        public const int FinalPlay5 = 0x5020;

        public const int FinalDone1 = 0x1040;
        public const int FinalDone2 = 0x2040;
        public const int FinalDone3 = 0x3040;
        public const int FinalDone4 = 0x4040;
        public const int FinalDone5 = 0x5040;

        /// <summary>
        /// Only Finish counts as over.
        /// </summary>
        public static bool IsOver(int state)
        {
            return state == Finish;
        }

        public static bool IsVote(int state)
        {
            return (state & 0xFF00) != 0 && (state & 0x10) != 0;
        }

        public static bool IsFinalVote(int state)
        {
            return (state & 0xF000) != 0 && (state & 0x10) != 0;
        }

        public static bool IsPlay(int state)
        {
            return (state & 0xFF00) != 0 && (state & 0x20) != 0;
        }

        public static bool IsFinalPlay(int state)
        {
            return (state & 0xF000) != 0 && (state & 0x20) != 0;
        }

        public static bool IsDone(int state)
        {
            return (state & 0xFF00) != 0 && (state & 0x40) != 0;
        }

        public static bool IsFinalDone(int state)
        {
            return (state & 0xF000) != 0 && (state & 0x40) != 0;
        }

        /// <summary>
        /// The 0x0F00 field is checked first, though no state here sets it; FinalPlay4 (0x4020)
        /// gives 4.
        /// </summary>
        public static int GetRound(int state)
        {
            var round = (state & 0x0F00) >> 8;
            if (round > 0)
            {
                return round;
            }
            round = (state & 0xF000) >> 12;
            if (round > 0)
            {
                return ZoneLegionCupConfig.GetFinalRound(round);
            }
            return 0;
        }

        public static int GetFinalRound(int state)
        {
            var round = (state & 0xF000) >> 12;
            if (round > 0)
            {
                return round;
            }
            return 0;
        }

        /// <summary>
        /// FinalVote2 gives 2; any state without the vote flag gives 0.
        /// </summary>
        public static int GetVoteRound(int state)
        {
            if ((state & 0x10) == 0)
            {
                return 0;
            }
            return GetRound(state);
        }

        /// <summary>
        /// Phase states before Finish give 0 and Finish gives 5. Within a round the count is one
        /// lower until the result flag is set: FinalPlay2 gives 1, and FinalDone2 gives 2.
        /// </summary>
        public static int GetViewVoteRound(int state)
        {
            if ((state & 0xFF00) == 0)
            {
                if (state < Finish)
                {
                    return 0;
                }
                return 5;
            }
            var round = GetRound(state);
            if ((state & 0x40) == 0)
            {
                return round - 1; 
            }
            return round;
        }
    }
}
