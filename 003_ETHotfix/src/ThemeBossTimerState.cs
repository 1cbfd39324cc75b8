/*
 * Packs a theme boss timer state into an int, with the phase (battle 0, settling 1, balanced 2) in
 * bits 4 to 7 and the stage in the low four bits. Fill states separately store a step shifted left
 * by two.
 */
namespace ETHotfix
{
	public class ThemeBossTimerState
    {
		public const int Null = 0;

		public const int Battle = 0;
		public const int Settling = 1;
		public const int Balanced = 2;

		public static int GetBattleState(int stage)
        {
			// Stage must stay within 0 to 15 or it spills into the phase bits; e.g.
			// GetSettlingState(3) is 16 | 3 = 19, GetStage(19) is 3, and IsSettlingState(19) is
			// true.
			return (0 << 4) | stage;
        }

		public static int GetSettlingState(int stage)
        {
			return (1 << 4) | stage;
		}

		public static int GetBalanceState(int stage)
		{
			return (2 << 4) | stage;
		}

		public static int GetStage(int state)
        {
			return (state & 0x0F);
		}

		public static int GetRankStartState(int state)
        {
			return GetBattleState(GetStage(state));
		}

		public static int GetRankEndState(int state)
        {
			return GetBalanceState(GetStage(state));
		}

		public static int GetSettlingTime(int state)
        {
			return GetSettlingState(GetStage(state));
		}

		public static bool IsBattleState(int state)
        {
			return (state & 0xF0) == 0;
		}

		public static bool IsSettlingState(int state)
        {
			return (state & 0xF0) == 16;
		}

		public static bool IsBalanceState(int state)
        {
			return (state & 0xF0) == 32;
		}

		/// <summary>
		/// 当前档位所处状态
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		public static int GetFillState(int step)
        {
			return step << 2;
        }

		/// <summary>
		/// 由进入状态获取档位
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public static int GetFillStep(int state)
        {
			// Drops the low two bits, so GetFillStep(GetFillState(5)) is 20 >> 2 = 5.
			return (state) >> 2;
        }
    }
}
