/*
 * Defines the legion-war state codes and packs a day step and a day number into one int. Null,
 * Begin and Finish are plain codes. Each day state stores the step (Match 1 through Ending 6)
 * shifted left by 8, with the day 1–7 in the low byte. GetDayState builds a code, GetDay and
 * GetDayStep take it apart, and the Is helpers test only the step.
 */
namespace ETHotfix
{
    public class LegionWarState
    {
        public const int Null = 0;
        public const int Begin = 1;
        public const int Finish = 2;

        /// <summary>
        /// Match equals Begin and Prepare equals Finish numerically; only the shifted day codes
        /// differ from those two.
        /// </summary>
        public const int Match = 1;
        public const int Match1 = (Match << 8) | 1;
        public const int Match2 = (Match << 8) | 2;
        public const int Match3 = (Match << 8) | 3;
        public const int Match4 = (Match << 8) | 4;
        public const int Match5 = (Match << 8) | 5;
        public const int Match6 = (Match << 8) | 6;
        public const int Match7 = (Match << 8) | 7;

        public const int Prepare = 2;
        public const int Prepare1 = (Prepare << 8) | 1;
        public const int Prepare2 = (Prepare << 8) | 2;
        public const int Prepare3 = (Prepare << 8) | 3;
        public const int Prepare4 = (Prepare << 8) | 4;
        public const int Prepare5 = (Prepare << 8) | 5;
        public const int Prepare6 = (Prepare << 8) | 6;
        public const int Prepare7 = (Prepare << 8) | 7;

        public const int WarPlay = 3;
        public const int WarPlay1 = (WarPlay << 8) | 1;
        public const int WarPlay2 = (WarPlay << 8) | 2;
        public const int WarPlay3 = (WarPlay << 8) | 3;
        public const int WarPlay4 = (WarPlay << 8) | 4;
        public const int WarPlay5 = (WarPlay << 8) | 5;
        public const int WarPlay6 = (WarPlay << 8) | 6;
        public const int WarPlay7 = (WarPlay << 8) | 7;

        public const int WarStop = 4;
        public const int WarStop1 = (WarStop << 8) | 1;
        public const int WarStop2 = (WarStop << 8) | 2;
        public const int WarStop3 = (WarStop << 8) | 3;
        public const int WarStop4 = (WarStop << 8) | 4;
        public const int WarStop5 = (WarStop << 8) | 5;
        public const int WarStop6 = (WarStop << 8) | 6;
        public const int WarStop7 = (WarStop << 8) | 7;

        public const int Balance = 5;
        public const int Balance1 = (Balance << 8) | 1;
        public const int Balance2 = (Balance << 8) | 2;
        public const int Balance3 = (Balance << 8) | 3;
        public const int Balance4 = (Balance << 8) | 4;
        public const int Balance5 = (Balance << 8) | 5;
        public const int Balance6 = (Balance << 8) | 6;
        public const int Balance7 = (Balance << 8) | 7;

        public const int Ending = 6;
        public const int Ending1 = (Ending << 8) | 1;
        public const int Ending2 = (Ending << 8) | 2;
        public const int Ending3 = (Ending << 8) | 3;
        public const int Ending4 = (Ending << 8) | 4;
        public const int Ending5 = (Ending << 8) | 5;
        public const int Ending6 = (Ending << 8) | 6;
        public const int Ending7 = (Ending << 8) | 7;

        /// <summary>
        /// Example: GetDayState(3, WarPlay) = (3 &lt;&lt; 8) | 3 = 771, the same value as WarPlay3.
        /// The day must stay below 256 to fit in the low byte.
        /// </summary>
        public static int GetDayState(int day, int step)
        {
            return (step << 8) | day;
        }

        /// <summary>
        /// Returns the low byte. For Begin (1) it also returns 1, so GetDay alone cannot tell Begin
        /// from a day-1 code.
        /// </summary>
        public static int GetDay(int state)
        {
            return state & 0xFF;
        }

        /// <summary>
        /// Masks bits 8–11, so only steps 0–15 decode intact. Null, Begin and Finish all decode to
        /// step 0.
        /// </summary>
        public static int GetDayStep(int state)
        {
            return (state & 0xF00) >> 8;
        }

        /// <summary>
        /// These ignore the day: IsPrepare is true for Prepare1 through Prepare7 alike.
        /// </summary>
        public static bool IsPrepare(int state)
        {
            return GetDayStep(state) == Prepare;
        }

        public static bool IsWarPlay(int state)
        {
            return GetDayStep(state) == WarPlay;
        }

        public static bool IsWarStop(int state)
        {
            return GetDayStep(state) == WarStop;
        }

        public static bool IsBalanced(int state)
        {
            return GetDayStep(state) == Balance;
        }
    }
}
