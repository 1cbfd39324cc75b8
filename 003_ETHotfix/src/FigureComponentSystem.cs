/*
 * Hooks FigureComponent into the framework's awake and load events by forwarding each call
 * unchanged to the matching FigureComponentSystem method.
 */
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    [ObjectSystem]
    public class FigureComponentAwakeSystem : AwakeSystem<FigureComponent>
    {
        public override void Awake(FigureComponent self)
        {
            FigureComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class FigureComponentLoadSystem : LoadSystem<FigureComponent>
    {
        public override void Load(FigureComponent self)
        {
            FigureComponentSystem.Load(self);
        }
    }
}
