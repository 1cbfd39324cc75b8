/*
 * Encodes the void clash phase as one int. Battle states are the stage number 1 to 3, balance
 * states set bit 0x10 on top of the stage, and Over is 4. The helpers convert between a state and
 * its stage.
 */
namespace ETHotfix
{
    public class VoidClashBattleState
    {
        // 未开启
        public const int Null = 0;
        
        // 战斗 1-3
        public const int Battle1 = 1;
        public const int Battle2 = 2;
        public const int Battle3 = 3;
        // 结束
        public const int Over = 4;

        // 结算 17-19
        public const int Balance1 = 0x10 | 0x01;
        public const int Balance2 = 0x10 | 0x02;
        public const int Balance3 = 0x10 | 0x03;

        public static int GetBalanceState(int stage)
        {
            return 0x10 | stage;
        }

        /// <summary>
        /// Keeps the low four bits, so 18 (Balance2) and 2 (Battle2) both give stage 2.
        /// </summary>
        public static int GetStage(int state)
        {
            return state & 15;
        }

        public static int GetBattleState(int stage)
        {
            return stage;
        }

        /// <summary>
        /// Maps any state to the battle state of its stage, for example Balance3 (19) to Battle3
        /// (3).
        /// </summary>
        public static int GetRankStartState(int state)
        {
            return GetBattleState(GetStage(state));
        }

        public static int GetRankEndState(int state)
        {
            return GetBalanceState(GetStage(state));
        }

        public static bool IsBattle(int state)
        {
            return state is Battle1 or Battle2 or Battle3;
        }

        /// <summary>
        /// Tests only the 0x10 bit, so any value with that bit set counts, not just 17 to 19.
        /// </summary>
        public static bool IsBalance(int state)
        {
            return (state & 0x10) != 0;
        }

        public static bool IsOver(int state)
        {
            return state == Over;
        }
    }
}
