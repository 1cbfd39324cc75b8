/*
 * Registers an awake hook that hands each new ChargeComponent to ChargeComponentSystem.Awake.
 */
using ETModel;
using Sirenix.OdinInspector;

namespace ETHotfix
{
    [ObjectSystem]
    public class ChargeAwakeSystem : AwakeSystem<ChargeComponent>
    {
        public override void Awake(ChargeComponent self)
        {
            ChargeComponentSystem.Awake(self);
        }
    }
}
