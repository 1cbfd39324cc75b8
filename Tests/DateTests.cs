/*
 * Checks the calendar helpers of DateMgr.Local on a Monday and the Sunday after it, plus month
 * arithmetic from the 31st. It also checks how a new DateMgr clock handles a shift and a time
 * scale.
 */
using System;
using System.Threading;
using ETModel;
using Xunit;

namespace Tests
{
	public class DateTests
	{
		[Fact]
		public void CalendarStartsWeeksOnMondayAndCountsWholePeriods()
		{
			var date = DateMgr.Local;
			int monday = date.GetTime(new DateTime(2025, 4, 21));
			int sunday = date.GetTime(new DateTime(2025, 4, 27, 18, 30, 0));
			Assert.Equal(1, date.GetDayOfWeek(monday));
			Assert.Equal(7, date.GetDayOfWeek(sunday));
			Assert.Equal(monday, date.GetWeekStartTime(sunday));
			Assert.Equal(date.GetLocalWeek(monday), date.GetLocalWeek(sunday));

			int jan31 = date.GetTime(new DateTime(2025, 1, 31));
			// Adding a month to the 31st clamps to the next month's last day, the 28th.
			// CalcPeriods counts only whole months: none by the 27th, and two by the 31st two
			// months on.
			Assert.Equal(date.GetTime(new DateTime(2025, 2, 28)), date.GetOffsetTime(jan31, 1, TimeUnitType.Monthly));
			Assert.Equal(0, date.CalcPeriods(jan31, date.GetTime(new DateTime(2025, 2, 27)), 1, TimeUnitType.Monthly));
			Assert.Equal(2, date.CalcPeriods(jan31, date.GetTime(new DateTime(2025, 3, 31)), 1, TimeUnitType.Monthly));
			Assert.Equal(3, date.CalcPeriods(monday, monday + 3 * 86400 + 5, 1, TimeUnitType.Day));
			Assert.Equal(0, date.CalcPeriods(monday, monday - 2 * 86400, 1, TimeUnitType.Day));
		}

		[Fact]
		public void GameClockShiftsAndSpeedsUpWithoutJumping()
		{
			var clock = new DateMgr();
			clock.SetShiftTimeValue(86400 * 1000L);
			Assert.InRange(clock.Now - DateMgr.Local.Now, 86399, 86401);

			long before = clock.GetMillisecond();
			clock.SetTimeScale(60);
			// Changing the scale keeps the current reading, so time does not jump; at 60 times, 50
			// ms of sleep moves the clock at least 2.9 s.
			Assert.InRange(clock.GetMillisecond() - before, 0, 1500);
			Thread.Sleep(50);
			Assert.True(clock.GetMillisecond() - before >= 2900);
		}
	}
}
