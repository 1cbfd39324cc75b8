/*
 * Object-system hook that runs LoginComponentSystem.Awake when a LoginComponent awakes.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class LoginComponentAwakeSystem : AwakeSystem<LoginComponent>
	{
		public override void Awake(LoginComponent self)
		{
			LoginComponentSystem.Awake(self);
		}
	}
}
