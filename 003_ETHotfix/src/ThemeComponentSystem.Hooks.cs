/*
 * Binds theme logic to framework hooks: a reload calls ThemeComponentSystem.Load, and the
 * EnterWorld event hands the entering role to OnEnterWorld on the singleton ThemeComponent.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class ThemeComponentLoadSystem : LoadSystem<ThemeComponent>
	{
		public override void Load(ThemeComponent self)
		{
			ThemeComponentSystem.Load(self, true);
		}
	}

	[AsyncEvent]
	public class EnterWorld_Theme : AAsyncEvent<AsyncEvent.EnterWorld>
	{
		protected override async ETTask Run(AsyncEvent.EnterWorld arg)
		{
			ThemeComponentSystem.OnEnterWorld(SingleComponent<ThemeComponent>.Instance, arg.Role);
			await ETTask.CompletedTask;
		}
	}
}
