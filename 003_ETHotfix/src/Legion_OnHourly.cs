using ETModel;

namespace ETHotfix
{
	[Event("Hourly")]
	public class Legion_OnHourly : AEvent<long, int>
	{
		public override void Run(long now, int hour)
		{
			// Hourly events for every other hour, and events on non-game-server processes, return
			// without scanning.
			if (hour != 4 || !AppTypeHelper.Is(App.AppType, AppType.GameServer))
				return;
			LegionSystem.Scan(SingleComponent<LegionComponent>.Instance);
		}
	}
}
