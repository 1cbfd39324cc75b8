/*
 * Registers a game-server time task that the scheduler steps once a minute from a fixed start
 * timestamp; DoAction is compiled only when ENABLE_HIVELOG is defined.
 */
using System.Diagnostics;
using ETModel;

namespace ETHotfix
{
	[TimeTask(AppType.GameServer)]
	public class HA_LegionEvent: ATimeTask
	{
		public override string Name => nameof(HA_LegionEvent);

		protected override void Setup()
		{
			m_Scheduler.SetTime("20231010235000", null).SetStep(1, TimeUnitType.Minute);
		}

		protected override void OnStep(TimeScheduler scheduler)
		{
		}

		[Conditional("ENABLE_HIVELOG")]
		private void DoAction()
		{
			foreach (var legion in LegionComponent.Instance.Legions.Values)
			{
			}
		}
	}
}
