using System;
using System.Globalization;

namespace ETModel
{
    /// <summary>
    /// 日期工具类. Times are unix seconds unless a name says milliseconds; days, weeks and months
    /// are counted in the server's local time zone, and weeks start on Monday.
    /// Game is the clock of the game rules and can be shifted and sped up for debugging; Local
    /// and Database always read the real clock.
    /// </summary>
    public class DateMgr
    {
        public const int SECOND_OF_DAY = 86400;
        public const int SecondsADay = SECOND_OF_DAY;

        public static readonly DateMgr Game = new DateMgr();
        public static readonly DateMgr Local = new DateMgr();
        public static readonly DateMgr Database = new DateMgr();

        /// <summary>
        /// Local time zone offset from UTC, in milliseconds.
        /// </summary>
        public readonly long ZoneOffset = (long)TimeZoneInfo.Local.BaseUtcOffset.TotalMilliseconds;

        /// <summary>
        /// Milliseconds added to the scaled clock.
        /// </summary>
        public long ShiftTimeValue { get; private set; }

        public int TimeScale { get; private set; } = 1;

        /// <summary>
        /// Real millisecond from which TimeScale applies.
        /// </summary>
        public long StartTimeOfScale { get; private set; }

        #region clock

        public long GetRealMillisecond()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// StartTimeOfScale + (real - StartTimeOfScale) * TimeScale + ShiftTimeValue.
        /// </summary>
        public long GetMillisecond()
        {
            return StartTimeOfScale + (GetRealMillisecond() - StartTimeOfScale) * TimeScale + ShiftTimeValue;
        }

        public int Now => (int)(GetMillisecond() / 1000);

        public void SetShiftTimeValue(long millisecond)
        {
            ShiftTimeValue = millisecond;
        }

        public void AddShiftTimeValue(long millisecond)
        {
            ShiftTimeValue += millisecond;
        }

        /// <summary>
        /// The new speed counts from now; the time already passed is folded into the shift, so the
        /// clock does not jump.
        /// </summary>
        public void SetTimeScale(int scale)
        {
            var real = GetRealMillisecond();
            ShiftTimeValue = GetMillisecond() - real;
            StartTimeOfScale = real;
            TimeScale = scale;
        }

        #endregion

        #region format

        public DateTime NowDate => GetDate();

        public string NowFormat => GetFormatTime("yyyyMMddHHmmss");

        public string NowStdFormat => GetFormatTime("yyyy-MM-dd HH:mm:ss.fff");

        public DateTime GetDate()
        {
            return ToDate(GetMillisecond());
        }

        public DateTime GetDate(long time)
        {
            return ToDate(time * 1000);
        }

        public string GetFormatTime(string format)
        {
            return GetDate().ToString(format, CultureInfo.InvariantCulture);
        }

        public string GetTimeDesc(long time, string format = "yyyy-MM-dd HH:mm:ss")
        {
            return GetDate(time).ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a local date and time written in format; a text that does not match gives 0.
        /// </summary>
        public int GetTime(string desc, string format = "yyyyMMddHHmmss")
        {
            if (!DateTime.TryParseExact(desc, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return 0;
            }
            return GetTime(date);
        }

        /// <summary>
        /// The date is read as a local date and time.
        /// </summary>
        public int GetTime(DateTime date)
        {
            return (int)((date.Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond - ZoneOffset / 1000);
        }

        private DateTime ToDate(long millisecond)
        {
            return new DateTime(DateTime.UnixEpoch.Ticks + (millisecond + ZoneOffset) * TimeSpan.TicksPerMillisecond);
        }

        #endregion

        #region calendar

        /// <summary>
        /// Days since 1970-01-01 in local time.
        /// </summary>
        public int GetLocalDay(long time)
        {
            return (int)Math.Floor((time + ZoneOffset / 1000) / (double)SECOND_OF_DAY);
        }

        public int GetLocalDay() => GetLocalDay(Now);

        /// <summary>
        /// Weeks since the Monday before 1970-01-01 (a Thursday) in local time.
        /// </summary>
        public int GetLocalWeek(long time)
        {
            return (int)Math.Floor((GetLocalDay(time) + 3) / 7.0);
        }

        public int GetLocalWeek() => GetLocalWeek(Now);

        /// <summary>
        /// Monday is 1 and Sunday is 7.
        /// </summary>
        public int GetDayOfWeek(long time)
        {
            return (GetLocalDay(time) % 7 + 10) % 7 + 1;
        }

        public int GetDayOfWeek() => GetDayOfWeek(Now);

        public int GetHourOfDay(long time)
        {
            return GetDate(time).Hour;
        }

        public int GetHourOfDay() => GetHourOfDay(Now);

        public int GetMonthDay(long time)
        {
            return GetDate(time).Day;
        }

        public int GetMonthDay() => GetMonthDay(Now);

        public int GetHourStartTime(long time)
        {
            return (int)(GetDayStartTime(time) + GetHourOfDay(time) * 3600L);
        }

        public int GetDayStartTime(long time)
        {
            return (int)((long)GetLocalDay(time) * SECOND_OF_DAY - ZoneOffset / 1000);
        }

        public int GetDayStartTime() => GetDayStartTime(Now);

        public int GetWeekStartTime(long time)
        {
            return GetDayStartTime(time) - (GetDayOfWeek(time) - 1) * SECOND_OF_DAY;
        }

        public int GetWeekStartTime() => GetWeekStartTime(Now);

        public int GetMonthStartTime(long time)
        {
            var date = GetDate(time);
            return GetTime(new DateTime(date.Year, date.Month, 1));
        }

        public int GetMonthStartTime() => GetMonthStartTime(Now);

        public int GetYearStartTime(long time)
        {
            return GetTime(new DateTime(GetDate(time).Year, 1, 1));
        }

        public bool IsSameDay(long time1, long time2)
        {
            return GetLocalDay(time1) == GetLocalDay(time2);
        }

        public bool IsSameDay(long time) => IsSameDay(time, Now);

        public bool IsSameMonth(long time1, long time2)
        {
            var date1 = GetDate(time1);
            var date2 = GetDate(time2);
            return date1.Year == date2.Year && date1.Month == date2.Month;
        }

        /// <summary>
        /// Calendar days from the day of 'from' to the day of 'to'.
        /// </summary>
        public int GetDaySpan(long from, long to)
        {
            return GetLocalDay(to) - GetLocalDay(from);
        }

        /// <summary>
        /// Calendar days from the day of time to today.
        /// </summary>
        public int GetDayStartSpan(long time) => GetDaySpan(time, Now);

        #endregion

        #region period

        /// <summary>
        /// refTime moved by count units; months and years keep the day of month and time of day.
        /// </summary>
        public long GetOffsetTime(long refTime, int count, TimeUnitType unit)
        {
            switch (unit)
            {
                case TimeUnitType.Minute:
                    return refTime + count * 60L;
                case TimeUnitType.Hour:
                    return refTime + count * 3600L;
                case TimeUnitType.Day:
                    return refTime + count * (long)SECOND_OF_DAY;
                case TimeUnitType.Weekly:
                    return refTime + count * 7L * SECOND_OF_DAY;
                case TimeUnitType.Monthly:
                    return GetTime(GetDate(refTime).AddMonths(count));
                case TimeUnitType.Year:
                    return GetTime(GetDate(refTime).AddYears(count));
                default:
                    return refTime + count;
            }
        }

        /// <summary>
        /// Whole periods of interval units from 'from' to 'to'; 0 while 'to' is before the end of
        /// the first period, or before 'from'.
        /// </summary>
        public int CalcPeriods(long from, long to, int interval, TimeUnitType unit)
        {
            if (to <= from)
            {
                return 0;
            }
            switch (unit)
            {
                case TimeUnitType.Monthly:
                case TimeUnitType.Year:
                {
                    var date1 = GetDate(from);
                    var date2 = GetDate(to);
                    int months = (date2.Year - date1.Year) * 12 + date2.Month - date1.Month;
                    if (GetTime(date1.AddMonths(months)) > to)
                    {
                        months--;
                    }
                    return months / (unit == TimeUnitType.Year ? interval * 12 : interval);
                }
                default:
                    return (int)((to - from) / (GetOffsetTime(0, interval, unit)));
            }
        }

        /// <summary>
        /// Whole periods from refTime to now.
        /// </summary>
        public int GetPeriods(long refTime, int interval, TimeUnitType unit)
        {
            return CalcPeriods(refTime, Now, interval, unit);
        }

        #endregion
    }
}
