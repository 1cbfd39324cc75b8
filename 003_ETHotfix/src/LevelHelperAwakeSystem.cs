/*
 * Forwards the Awake lifecycle call to LevelHelper's own Awake method.
 */
namespace ETHotfix
{
    [ObjectSystem]
    public class LevelHelperAwakeSystem : AwakeSystem<LevelHelper>
    {
        public override void Awake(LevelHelper self)
        {
            self.Awake();
        }
    }
}
