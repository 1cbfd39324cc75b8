/*
 * Packs a wild roar phase into one int, with the day number in the low 8 bits and the step (Wait
 * 1, SignUp 2, Play 3, Stop 4) in bits 8 to 11. Begin and Finish have step 0, so no Is check
 * matches them.
 */
namespace ETHotfix
{
    public class WildRoarState
    {
        // 空白
        public const int Null = 0;

        // 开启
        public const int Begin = 0b0001;
        public const int Finish = 0b0010;

        // 等待
        public const int Wait = 0b0000_0001;
        /// <summary>
        /// Precomputed GetDayState values for days 1 to 7, for example Wait1 = (1 &lt;&lt; 8) | 1 =
        /// 257. Wait by itself is only a step code and equals Begin numerically.
        /// </summary>
        public const int Wait1 = 257;
        public const int Wait2 = 258;
        public const int Wait3 = 259;
        public const int Wait4 = 260;
        public const int Wait5 = 261;
        public const int Wait6 = 262;
        public const int Wait7 = 263;


        // 报名
        public const int SignUp = 0b0000_0010;
        /// <summary>
        /// SignUpN = (2 &lt;&lt; 8) | N, so SignUp3 = 515; SignUp by itself equals Finish
        /// numerically.
        /// </summary>
        public const int SignUp1 = 513;
        public const int SignUp2 = 514;
        public const int SignUp3 = 515;
        public const int SignUp4 = 516;
        public const int SignUp5 = 517;
        public const int SignUp6 = 518;
        public const int SignUp7 = 519;

        // 游玩
        public const int Play = 0b0000_0011;
        /// <summary>
        /// PlayN = (3 &lt;&lt; 8) | N, so Play3 = 771.
        /// </summary>
        public const int Play1 = 769;
        public const int Play2 = 770;
        public const int Play3 = 771;
        public const int Play4 = 772;
        public const int Play5 = 773;
        public const int Play6 = 774;
        public const int Play7 = 775;

        // 结算
        public const int Stop = 0b0000_0100;
        /// <summary>
        /// StopN = (4 &lt;&lt; 8) | N, so Stop7 = 1031.
        /// </summary>
        public const int Stop1 = 1025;
        public const int Stop2 = 1026;
        public const int Stop3 = 1027;
        public const int Stop4 = 1028;
        public const int Stop5 = 1029;
        public const int Stop6 = 1030;
        public const int Stop7 = 1031;

        /// <summary>
        /// The day must fit in 8 bits and the step in 4 for GetDay and GetDayStep to recover them.
        /// </summary>
        public static int GetDayState(int day, int step)
        {
            return (step << 8) | day;
        }

        /// <summary>
        /// GetDay(Begin) also returns 1, so read the day only from states whose step is nonzero.
        /// </summary>
        public static int GetDay(int state)
        {
            return state & 0xFF;
        }

        public static int GetDayStep(int state)
        {
            return (state & 0xF00) >> 8;
        }

        public static bool IsPlay(int state)
        {
            return ((state & 0xF00) >> 8) == Play;
        }

        public static bool IsSignUp(int state)
        {
            return ((state & 0xF00) >> 8) == SignUp;
        }

        public static bool IsWait(int state)
        {
            return ((state & 0xF00) >> 8) == Wait;
        }

        public static bool IsStop(int state)
        {
            return ((state & 0xF00) >> 8) == Stop;
        }
    }
}
