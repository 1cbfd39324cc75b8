/*
 * Registers an awake hook that forwards each new ThemeComponent to ThemeComponentSystem.Awake.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ThemeComponentAwakeSystem : AwakeSystem<ThemeComponent>
    {
        public override void Awake(ThemeComponent self)
        {
            ThemeComponentSystem.Awake(self);
        }
    }
}
