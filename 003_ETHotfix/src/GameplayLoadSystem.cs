using ETModel;
namespace ETHotfix
{
    [ObjectSystem]
    public class GameplayLoadSystem : LoadSystem<GameplayComponent>
    {
        /// <summary>
        /// Runs on the framework Load event and hands off to GameplayComponent.Load.
        /// </summary>
        public override void Load(GameplayComponent self)
        {
            self.Load();
        }
    }
}
