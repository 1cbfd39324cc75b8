/*
 * Handles the "Hourly" event by starting rank logging without awaiting it, only at hour 1, on game
 * servers, and only when ENABLE_HIVELOG is defined.
 */
using System.Diagnostics;
using ETModel;

namespace ETHotfix
{
	[Event("Hourly")]
	public class HA_HourlyEvent: AEvent<long, int>
	{
		
		public override void Run(long now, int hour)
		{
			if (hour == 1)
			{
				if (App.AppType.Is(AppType.GameServer))
				{
					DoAction(now);
				}
			}
		}
		
		[Conditional("ENABLE_HIVELOG")]
		private void DoAction(long now)
		{
			HA.LogRank(now).Coroutine();
		}
	}
}
