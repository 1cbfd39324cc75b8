/*
 * Registers awake and load systems for LegionWarComponent; both forward to
 * LegionWarComponentSystem, and no late-update hook is registered here.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class LegionWarComponentAwakeSystem : AwakeSystem<LegionWarComponent>
	{
		public override void Awake(LegionWarComponent self)
		{
			LegionWarComponentSystem.Awake(self);
		}
	}

	[ObjectSystem]
	public class LegionWarComponentLoadSystem : LoadSystem<LegionWarComponent>
	{
		public override void Load(LegionWarComponent self)
		{
			LegionWarComponentSystem.Load(self);
		}
	}
}
