/*
 * Registers awake and load hooks for AreaFigureComponent. Each hook only passes the component on
 * to the static method of the same name in AreaFigureComponentSystem.
 */
using ETModel;


namespace ETHotfix
{
	[ObjectSystem]
	public class AreaFigureComponentAwakeSystem : AwakeSystem<AreaFigureComponent>
    {
        public override void Awake(AreaFigureComponent self)
        {
            AreaFigureComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class AreaFigureComponentLoadSystem : LoadSystem<AreaFigureComponent>
    {
        public override void Load(AreaFigureComponent self)
        {
            AreaFigureComponentSystem.Load(self);
        }
    }
}
