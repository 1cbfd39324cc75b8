/*
 * Runs on each load of a MessageTrackerComponent and forwards it to MessageTrackerSystem.Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class MessageTrackerLoadSystem : LoadSystem<MessageTrackerComponent>
    {
        public override void Load(MessageTrackerComponent self)
        {
            MessageTrackerSystem.Load(self);
        }
    }
}
