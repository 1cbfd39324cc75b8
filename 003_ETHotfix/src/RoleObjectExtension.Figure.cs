/*
 * Accrues online time for a figure record and picks the title and head frame to show, and keeps
 * per-race hero slots stored as ints.
 */
using ETModel;

namespace ETHotfix
{
	//头像和象数据

	public static partial class RoleObjectExtension
	{
		public static void Balance(this FigureInfo self, long now = -1)
		{
			var last = self.LastOnlineTime;
			var bal = self.LastOnlineBalance;
			// Returns early when there is no online time, or when the balance point already equals
			// the last offline time after the last login.
			if (last <= 0 || last < bal && bal == self.LastOfflineTime)
				return;
			// A balance point older than the last login is moved up to it, so offline time is
			// never counted.
			if (bal < last)
			{
				bal = last;
				self.LastOnlineBalance = last;
			}
			if (now == -1)
				now = DateMgr.Local.Now;

			if( now > bal)
			{
				int bal2now = (int)(now - bal);
				self.LastOnlineBalance = now;
				self.TotalOnlineTime += bal2now;

				int daily = DateMgr.Local.GetDayStartTime();
				// When the balance point is before today's start, only the span since day start
				// goes into DailyOnlineTime.
				if (bal < daily)
					self.DailyOnlineTime = (int)(now - daily);
				else
					self.DailyOnlineTime += bal2now;

			}

		}


		//拓展查询装备称号
		public static int GetWearAppellation(this FigureInfo self)
		{
			var gened = self.Domain?.Appellation.GetEns(self.Title);
			if (gened == null)                              //没有这个称号
				return 0;
			if (!gened.CanAdditive(true))                   //称号不可生效
				return 0;
			return self.Title;
		}
		public static int GetWearHead(this FigureInfo self)
		{
			int head = self.Frame;
			//查询是否解锁
			if( !self.Domain.Profile.HasHeadFrame(head))
				return 36001;
			return head;
		}


		//种族英雄
		public static int GetRaceHero(this FigureInfo self, int race)
		{
			return self.GetInt(FigureType.RaceHeros[race]);
		}
		public static void SetRaceHero(this FigureInfo self, int race, int hero)
		{
			self.SetInt(FigureType.RaceHeros[race], hero);
		}
	}
}
