/*
 * Wires LegionComponent into the framework's lifecycle: its awake, load and late-update systems
 * each pass the component to the matching static method on LegionSystem, where the work is done.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class LegionLateUpdateSystem : LateUpdateSystem<LegionComponent>
	{
		public override void LateUpdate(LegionComponent self)
		{
			LegionSystem.LateUpdate(self);
		}
	}

	[ObjectSystem]
	public class LegionAwakeSystem : AwakeSystem<LegionComponent>
	{
		public override void Awake(LegionComponent self)
		{
			LegionSystem.Awake(self);
		}
	}

	[ObjectSystem]
	public class LegionLoadSystem : LoadSystem<LegionComponent>
	{
		public override void Load(LegionComponent self)
		{
			LegionSystem.Load(self);
		}
	}
}
