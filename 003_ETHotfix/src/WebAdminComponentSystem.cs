using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class WebAdminAwakeSystem : AwakeSystem<WebAdminComponent>
	{
		public override void Awake(WebAdminComponent self)
		{
			WebAdminSystem.Awake(self);
		}
	}

	[ObjectSystem]
	public class WebAdminLoadSystem : LoadSystem<WebAdminComponent>
	{
		public override void Load(WebAdminComponent self)
		{
			WebAdminSystem.Load(self);
		}
	}
}
