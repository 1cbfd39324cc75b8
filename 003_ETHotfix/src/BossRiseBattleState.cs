/*
 * Encodes a boss battle state as an int: the low four bits hold the stage number and bit 4 marks
 * the balance phase that follows that stage's battle.
 */
namespace ETHotfix
{
	public class BossRiseBattleState
	{
		public const int Null = 0;
		public const int Battle1 = 1;
		public const int Battle2 = 2;
		public const int Battle3 = 3;
		/// <summary>
		/// Balance1 is 16 | 1 = 17.
		/// </summary>
		public const int Balance1 = 1 << 4 | Battle1;
		public const int Balance2 = 1 << 4 | Battle2;
		public const int Balance3 = 1 << 4 | Battle3;

		public static int GetBattleState(int stage) => stage;

		public static int GetBalanceState(int stage) => 1 << 4 | stage;

		/// <summary>
		/// Masks off the balance bit, so GetStage(18) is 2; stages must stay within 0 to 15 for the
		/// encoding to round-trip.
		/// </summary>
		public static int GetStage(int state) => state & 0xF;

		/// <summary>
		/// Maps either phase of a stage to its battle state, for example 18 to 2.
		/// </summary>
		public static int GetRankStartState(int state) => GetBattleState(GetStage(state));

		public static int GetRankEndState(int state) => GetBalanceState(GetStage(state));

		public static bool IsBalance(int state) => (state & 1 << 4) != 0;

        public static bool IsBattle(int state) => (state & 1 << 4) == 0;
    }
}
