/*
 * Hooks LadderComponent into the ObjectSystem lifecycle: Awake and Load are forwarded to static
 * LadderComponentSystem methods, while each Update tick calls the component's own Update.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class LadderComponentAwakeSystem : AwakeSystem<LadderComponent>
	{
		public override void Awake(LadderComponent self)
		{
			LadderComponentSystem.Awake(self);
		}
	}

	[ObjectSystem]
	public class LadderComponentLoadSystem : LoadSystem<LadderComponent>
	{
		public override void Load(LadderComponent self)
		{
			LadderComponentSystem.Load(self);
		}
	}

	[ObjectSystem]
	public class LadderComponentUpdateSystem : UpdateSystem<LadderComponent>
	{
		public override void Update(LadderComponent self)
		{
			self.Update();
		}
	}
}
