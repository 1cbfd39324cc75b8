/*
 * Sends ThinkingDataComponent's awake and load callbacks to TA, passing the component to it.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class ThinkingDataAwakeSystem : AwakeSystem<ThinkingDataComponent>
	{
		public override void Awake(ThinkingDataComponent self)
		{
			TA.Awake(self);
		}
	}

	[ObjectSystem]
	public class ThinkingDataLoadSystem : LoadSystem<ThinkingDataComponent>
	{
		public override void Load(ThinkingDataComponent self)
		{
			TA.Load(self);
		}
	}
}
