/*
 * Registers empty awake and load hooks for DataPlatformComponent, so creating or reloading that
 * component runs no setup code here.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class DataPlatformAwakeSystem : AwakeSystem<DataPlatformComponent>
    {
        public override void Awake(DataPlatformComponent self)
        {
        }
    }
    [ObjectSystem]
    public class DataPlatformLoadSystem : LoadSystem<DataPlatformComponent>
    {
        public override void Load(DataPlatformComponent self)
        {
        }
    }
}
