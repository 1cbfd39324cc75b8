/*
 * Decides whether a minor may keep playing under anti-addiction rules. CheckAntiAddiction returns
 * null to allow play, or a localization key naming the reason to refuse. It uses IsHoliday, which
 * consults the HoliDays and WorkDays sets before falling back to weekends. Load empties both sets
 * on awake and on each load.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class AntiAddictionAwakeSystem : AwakeSystem<AntiAddictionComponent>
	{
		public override void Awake(AntiAddictionComponent self)
		{
			AntiAddictionSystem.Awake(self);
		}
	}


	[ObjectSystem]
	public class AntiAddictionLoadSystem : LoadSystem<AntiAddictionComponent>
	{
		public override void Load(AntiAddictionComponent self)
		{
			AntiAddictionSystem.Load(self);
		}
	}
	
	public static class AntiAddictionSystem
	{
		public static void Awake(this AntiAddictionComponent self)
		{
			self.Load();
		}

		public static void Load(this AntiAddictionComponent self)
		{
			self.HoliDays.Clear();
			self.WorkDays.Clear();
		}

		public static bool IsHoliday(this AntiAddictionComponent self, long time)
		{
			// HoliDays is checked first, so a time listed in both sets counts as a holiday. Either
			// set overrides the weekend rule.
			if (self.HoliDays.Contains(time))
			{
				return true;
			}

			if (self.WorkDays.Contains(time))
			{
				return false;
			}

			// The value is read as DateTime ticks. Set entries only match when they equal the
			// exact dayStartTime value passed in.
			DateTime dt = new DateTime(time);
			if (dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
			{
				return true;
			}

			return false;
		}

		public static string CheckAntiAddiction(this AntiAddictionComponent self, User user, long dayStartTime)
		{
			if (!App.EnableAntiAddiction)
				return null;

			if (!user.IsAutiAddicationAuth) //角色未实名认证,允许一直登录
				return null;
			if (user.IsAdult) //角色已经成年,允许一直登录
				return null;

			string error = null;
			try
			{
				var dataTime = DateMgr.Game.GetDate();
				var hour = dataTime.Hour;
				
				// Play is refused from 22:00 until 08:00 by game time, before any daily total is
				// considered.
				if (hour >= 22 || hour < 8)
					return "Anti_ForbidTime_CheckFailed";

				if (self.IsHoliday(dayStartTime))
				{
					//节假日或者周末，3个小时
					if (user.DailyOnline >= 3*60*60)
						error = "Anti_GameTime_Overload_H";
				}
				else
				{
					//工作日，1个半小时
					if (user.DailyOnline >= 1.5*60*60)
						error = "Anti_GameTime_Overload_W";
				}
			}
			catch (Exception e)
			{
				// Any exception from the date or holiday checks becomes a refusal with this key
				// and is logged, rather than allowing play.
				error = "Anti_IDCard_Wrongful";
				Log.Error($"用户{user.Account}校验实名认证失败：{e}");
			}

			return error;
		}
	}
}
