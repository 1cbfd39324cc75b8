/*
 * Handles the "Hourly" event: on a game server, when the hour argument is 1, it logs each role's
 * user data and starts rank logging through TA.
 */
using ETModel;
using System.Diagnostics;
namespace ETHotfix
{
	[Event("Hourly")]
	public class TA_HourlyEvent : AEvent<long, int>
	{
		public override void Run(long now, int hour)
		{
			if (hour == 1)
			{
				if(!App.AppType.Is(AppType.GameServer)) return;
				DoAction(now);
			}
		}
		/// <summary>
		/// Because of Conditional, calls to DoAction are compiled out unless ENABLE_TDANALYTICS is
		/// defined.
		/// </summary>
		[Conditional("ENABLE_TDANALYTICS")]
		private void DoAction(long now)
		{
			SingleComponent<PlayerComponent>.Instance.BroadcastAction(r => 
			{
				DoHourlyLogin(r);
			}, "TA_HourlyEvent");
			TA.LogRank(now).Coroutine();
		}
		private void DoHourlyLogin(Role role)
		{
			if(role != null)
			{
				TA.LogUser(role.Player, false);
			}
		}
	}
}
