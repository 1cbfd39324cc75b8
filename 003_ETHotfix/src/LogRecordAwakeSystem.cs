/*
 * Object-system hook that builds a LogRecordComponent's handlers when it awakes, by calling
 * LogRecordComponentSystem.Awake.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class LogRecordAwakeSystem : AwakeSystem<LogRecordComponent>
	{
		public override void Awake(LogRecordComponent self)
		{
			LogRecordComponentSystem.Awake(self);
		}
	}
}
