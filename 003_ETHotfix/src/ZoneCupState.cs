/*
 * Encodes cup tournament states as ints and decodes them. A state with no bits in 0xFF00 is a
 * phase state from 0 to 15. Otherwise 0x0F00 holds a score round, 0xF000 holds a final round, and
 * 0x10, 0x20 and 0x40 mark the vote, play and result sub-phases. The predicates test one round
 * field plus one flag. The round helpers turn a state into an overall round number, with final
 * rounds following the six score rounds.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 0x10 竞猜标志，0x20 对战标志，0x40 赛果标志
    /// 0x0F00 积分赛回合，0xF000 决赛回合
    /// 不含回合位时为阶段状态（0-15）
    /// </summary>
    public class ZoneCupState
    {
        public const int Null = 0x00;
        public const int Begin = 0x01;
        public const int ScoreRace = 0x02;
        public const int ScoreMatched = 0x03;
        public const int ScoreRunMatch2 = 0x04;
        public const int ScoreRunMatch3 = 0x05;
        public const int ScoreRunMatch4 = 0x06;
        public const int ScoreRunMatch5 = 0x07;
        public const int ScoreRunMatch6 = 0x08;
        public const int ScoreFinish = 0x0A;
        public const int FinalRace = 0x0B;
        public const int Finish = 0x0F;

        /// <summary>
        /// Indexed by overall round. Entry 0 is the no-round value, entries 1 to 6 are the score
        /// vote states and 7 to 12 the final ones, so VoteStates[GetRound(FinalVote2)] is
        /// FinalVote2.
        /// </summary>
        public static readonly int[] VoteStates = new[]
        {
            0x000,
            0x110, 0x210, 0x310, 0x410, 0x510, 0x610,
            0x1010, 0x2010, 0x3010, 0x4010, 0x5010, 0x6010
        };

        public const int ScoreVote1 = 0x110;
        public const int ScoreVote2 = 0x210;
        public const int ScoreVote3 = 0x310;
        public const int ScoreVote4 = 0x410;
        public const int ScoreVote5 = 0x510;
        public const int ScoreVote6 = 0x610;

        public const int ScorePlay1 = 0x120;
        public const int ScorePlay2 = 0x220;
        public const int ScorePlay3 = 0x320;
        public const int ScorePlay4 = 0x420;
        public const int ScorePlay5 = 0x520;
        public const int ScorePlay6 = 0x620;

        public const int ScoreDone1 = 0x140;
        public const int ScoreDone2 = 0x240;
        public const int ScoreDone3 = 0x340;
        public const int ScoreDone4 = 0x440;
        public const int ScoreDone5 = 0x540;
        public const int ScoreDone6 = 0x640;

        public const int FinalVote1 = 0x1010;
        public const int FinalVote2 = 0x2010;
        public const int FinalVote3 = 0x3010;
        public const int FinalVote4 = 0x4010;
        public const int FinalVote5 = 0x5010;
        public const int FinalVote6 = 0x6010;

        public const int FinalPlay1 = 0x1020;
        public const int FinalPlay2 = 0x2020;
        public const int FinalPlay3 = 0x3020;
        public const int FinalPlay4 = 0x4020;
        public const int FinalPlay5 = 0x5020;
        public const int FinalPlay6 = 0x6020;

        public const int FinalDone1 = 0x1040;
        public const int FinalDone2 = 0x2040;
        public const int FinalDone3 = 0x3040;
        public const int FinalDone4 = 0x4040;
        public const int FinalDone5 = 0x5040;
        public const int FinalDone6 = 0x6040;

        /// <summary>
        /// Only the Finish phase state counts as over.
        /// </summary>
        public static bool IsOver(int state)
        {
            return state == Finish;
        }


        /// <summary>
        /// Matches both score and final vote states; the Score and Final variants narrow the test
        /// to one round field.
        /// </summary>
        public static bool IsVote(int state)
        {
            return (state & 0xFF00) != 0 && (state & 0x10) != 0;
        }

        public static bool IsScoreVote(int state)
        {
            return (state & 0x0F00) != 0 && (state & 0x10) != 0;
        }

        public static bool IsFinalVote(int state)
        {
            return (state & 0xF000) != 0 && (state & 0x10) != 0;
        }

        public static bool IsPlay(int state)
        {
            return (state & 0xFF00) != 0 && (state & 0x20) != 0;
        }

        public static bool IsScorePlay(int state)
        {
            return (state & 0x0F00) != 0 && (state & 0x20) != 0;
        }

        public static bool IsFinalPlay(int state)
        {
            return (state & 0xF000) != 0 && (state & 0x20) != 0;
        }

        public static bool IsDone(int state)
        {
            return (state & 0xFF00) != 0 && (state & 0x40) != 0;
        }

        public static bool IsScoreDone(int state)
        {
            return (state & 0x0F00) != 0 && (state & 0x40) != 0;
        }

        public static bool IsFinalDone(int state)
        {
            return (state & 0xF000) != 0 && (state & 0x40) != 0;
        }

        /// <summary>
        /// Score rounds come back as 1 to 6 and final rounds as 7 to 12: FinalPlay3 (0x3020) gives
        /// 3 + 6 = 9. Phase states give 0.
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
                return ZoneCupConfig.GetFinalRound(round);
            }
            return 0;
        }

        /// <summary>
        /// Unlike GetRound, ignores final rounds and returns 1 to 6, or 0.
        /// </summary>
        public static int GetScoreRound(int state)
        {
            var round = (state & 0x0F00) >> 8;
            if (round > 0)
            {
                return round;
            }
            return 0;
        }

        /// <summary>
        /// Returns the final round as 1 to 6, without the score-round offset that GetRound adds.
        /// </summary>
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
        /// Nonzero only for vote states: ScoreVote4 gives 4, FinalVote2 gives 8, and ScorePlay4
        /// gives 0.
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
        /// Returns how many rounds have reached their result state. Phase states before ScoreFinish
        /// give 0, ScoreFinish and FinalRace give 6, and Finish gives 12. Within a round the count
        /// is one lower until the result flag is set: ScorePlay3 gives 2, ScoreDone3 gives 3, and
        /// FinalVote1 gives 6.
        /// </summary>
        public static int GetViewVoteRound(int state)
        {
            if ((state & 0xFF00) == 0)
            {
                if (state < ScoreFinish)
                {
                    return 0;
                }
                if (state < Finish)
                {
                    return 6;
                }
                return 12;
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
