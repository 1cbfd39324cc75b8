/*
 * Object-system hook that rebuilds a LogRecordComponent's handlers on load by calling Load.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class LogRecordLoadSystem : LoadSystem<LogRecordComponent>
	{
		public override void Load(LogRecordComponent self)
		{
			LogRecordComponentSystem.Load(self);
		}
	}
}
