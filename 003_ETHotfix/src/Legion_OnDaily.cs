/*
 * On the "Daily" event, runs LegionSystem.OnDaily on the singleton legion component, on game
 * servers only.
 */
using ETModel;

namespace ETHotfix
{
	[Event("Daily")]
	public class Legion_OnDaily : AEvent
	{
		public override void Run()
		{
			if (!AppTypeHelper.Is(App.AppType, AppType.GameServer))
				return;
			LegionSystem.OnDaily(SingleComponent<LegionComponent>.Instance);
		}
	}
}
