/*
 * Registers Awake and Load systems for BattleRecordComponent. Each one forwards the lifecycle
 * event to the BattleRecordSystem method of the same name.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class BattleRecordAwakeSystem : AwakeSystem<BattleRecordComponent>
    {
        public override void Awake(BattleRecordComponent self)
        {
            BattleRecordSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class BattleRecordLoadSystem : LoadSystem<BattleRecordComponent>
    {
        public override void Load(BattleRecordComponent self)
        {
            BattleRecordSystem.Load(self);
        }
    }
}
