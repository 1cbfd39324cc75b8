/*
 * Marked [ObjectSystem] as the awake hook; it forwards a MailComponent's awake to
 * MailComponentSystem.Awake.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class MailComponentAwakeSystem : AwakeSystem<MailComponent>
	{
		public override void Awake(MailComponent self)
		{
			MailComponentSystem.Awake(self);
		}
	}
}
