/*
 * Game-server time task that, on each hourly step of its scheduler, logs every legion held by
 * LegionComponent through TA.
 */
using System.Diagnostics;
using ETModel;
namespace ETHotfix
{
	[TimeTask(AppType.GameServer)]
	public class TA_LegionEvent : ATimeTask
	{
		public override string Name
		{
			get
			{
				return "TA_LegionEvent";
			}
		}
		protected override void Setup()
		{
			// Anchors the schedule at a fixed start timestamp and repeats it every hour.
			m_Scheduler.SetTime("20231010235000").SetStep(1, TimeUnitType.Hour);
		}

		protected override void OnStep(TimeScheduler scheduler)
		{
			DoAction();
		}

		/// <summary>
		/// Calls to this method are removed at compile time unless ENABLE_TDANALYTICS is defined,
		/// so OnStep then does nothing.
		/// </summary>
		[Conditional("ENABLE_TDANALYTICS")]
		private void DoAction()
		{
			ETModel.Legion legion;
			foreach (var legionT in SingleComponent<LegionComponent>.Instance.Legions)
			{
				legion = legionT.Value;
				TA.LogLegion(legion, 2);
			}
		}
	}
}
