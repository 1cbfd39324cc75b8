/*
 * Drives a lucky-code theme: packed state numbers, shuffled code alphabets, six-character code
 * formatting and a timeline of daily states. CreateTimer lays out one prepare, balance and display
 * node per stage of the theme's Duration, between Begin and End nodes. StartClient builds that
 * timeline from a theme's config and start time and starts it with a caller handler. Codes are
 * encrypted with a shared Feistel instance before being written with the digits of a shuffled
 * table.
 */
using ETModel;
using System;

namespace ETHotfix
{
	public class ThemeLuckyCodeState
	{
		public const int Null = 0;
		/// <summary>
		/// 开始界面
		/// </summary>
		public const int Begin = 5;
		/// <summary>
		/// 结束界面 
		/// </summary>
		public const int End = 6;
		public const int Prepare = 1;

		public const int Balance = 2;

		public const int Display = 3;

		/// <summary>
		/// A state packs the stage above the low four bits and the phase in them; for example stage
		/// 3 balance is (3 &lt;&lt; 4) | 2 = 50, and GetStage(50) = 3, GetState(50) = 2.
		/// </summary>
		public static int GetPrepareState(int stage) => (stage << 4) | Prepare;
		public static int GetBalanceState(int stage) => (stage << 4) | Balance;
		public static int GetDisplayState(int stage) => (stage << 4) | Display;
		public static int GetStage(int state) => state >> 4;
		public static int GetState(int state) => state & 0xF;
		/// <summary>
		/// The stage must be non-zero, so the bare Begin, End or Prepare constants, which have
		/// stage 0, never count as a stage phase.
		/// </summary>
		public static bool IsPrepare(int state) => state >> 4 != 0 && (state & 0xF) == Prepare;
		public static bool IsBalance(int state) => state >> 4 != 0 && (state & 0xF) == Balance;
		public static bool IsDisplay(int state) => state >> 4 != 0 && (state & 0xF) == Display;
	}

	public class ThemeLuckyCodeConfig
	{
		public const int JoinRewardId = 5;

		public const int InitialActive = 100;

		public static readonly FeistelCipher Feistel = new FeistelCipher(1193046, 4);

		/// <summary>
		/// Returns a fresh copy of the alphabet shuffled in place by the random source obtained for
		/// the seed, which is disposed afterwards.
		/// </summary>
		public static char[] GetTable(long seed)
		{
			string table = "ABDEFGHJLMNPQRSTUVWXY23456789abdefghjkrty";
			char[] array = table.ToCharArray();

			using (var random = RandomX.Get(seed))
			{
				random.Disorder(array);
			}
			return array;
		}

		/// <summary>
		/// Encrypts the code as a uint, then writes six digits in base table.Length from the last
		/// position backwards; only the six lowest digits appear, so larger values lose their upper
		/// digits.
		/// </summary>
		public static string Format(char[] table, long code)
		{
			code = Feistel.Encrypt((uint)code);

			int baseValue = table.Length;
			Span<char> result = stackalloc char[6];
			for (int i = 5; i >= 0; i--)
			{
				result[i] = table[(int)(code % baseValue)];
				code = code / baseValue;
			}
			return new string(result);
		}

		public static ChainTimer StartClient(ThemeLuckyCode theme, Action<ChainTimer> handler)
		{
			var timer = CreateTimer(theme.GetConfig(), theme.StartTime);
			timer.SetHandler(handler).SetOffset(120).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
			return timer;
		}

		public static ChainTimer CreateTimer(ThemesConfig config, long startTime)
		{
			// Begin sits at relative time 0, the same time as the first stage's prepare node.
			var timer = ChainTimer.Create("ThemeLuckyCode").SetTime(startTime, 0L).AppendNode(0, ThemeLuckyCodeState.Begin);

			int relativeTime = 0;
			int duration = config.Duration;
			const int prepareTime = 22 * 3600;   // 距开奖时间
			const int balanceTime = 5 * 60;  // 开奖时间
			const int displayTime = 115 * 60;// 展示时间
			// Each stage spans 22 h + 5 min + 115 min = 86400 s, so with Duration 2 the nodes fall
			// at 0, 79200, 79500, 86400, 165600, 165900 and End at 172800; Duration 0 puts End at
			// 0 right after Begin.
			for (int i = 1; i <= duration; ++i)
			{
				timer.AddNode(relativeTime, ThemeLuckyCodeState.GetPrepareState(i));

				relativeTime += prepareTime;
				timer.AddNode(relativeTime, ThemeLuckyCodeState.GetBalanceState(i));

				relativeTime += balanceTime;
				timer.AddNode(relativeTime, ThemeLuckyCodeState.GetDisplayState(i));

				relativeTime += displayTime;
			}
			timer.AddNode(relativeTime, ThemeLuckyCodeState.End);
			return timer;
		}
	}
}
