/*
 * Forwards the framework's Awake event for CollectionUtil to its own Awake.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class CollectionUtilAwakeSystem : AwakeSystem<CollectionUtil>
	{
		public override void Awake(CollectionUtil self)
		{
			self.Awake();
		}
	}
}
