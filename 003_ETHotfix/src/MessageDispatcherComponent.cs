/*
 * Fills the message handler table when the component is created and fills it again on every Load,
 * using one shared helper.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class MessageDispatcherComponentAwakeSystem : AwakeSystem<MessageDispatcherComponent>
	{
		public override void Awake(MessageDispatcherComponent self)
		{
			MessageDispatcherComponentHelper.Load(self);
		}
    }

	[ObjectSystem]
	public class MessageDispatcherComponentLoadSystem : LoadSystem<MessageDispatcherComponent>
	{
		public override void Load(MessageDispatcherComponent self)
		{
            MessageDispatcherComponentHelper.Load(self);
        }
    }
}
