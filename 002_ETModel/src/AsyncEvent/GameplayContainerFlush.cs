/*
 * Takes a pooled event and fills it with a gameplay container and the DData holding its dirty
 * entries. It then awaits publication, and the using declaration disposes the instance only once
 * every handler has finished.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 容器发generation的通知事件----一般用来存档
    /// </summary>
    public class GameplayContainerFlush : Pool<GameplayContainerFlush>
    {
        public AGameplayContainer Data;
        public DData Dirty;

        public static async ETTask Publish(AGameplayContainer obj, DData dirty)
        {
            using GameplayContainerFlush a = Pool<GameplayContainerFlush>.Take(true);
            a.Data = obj;
            a.Dirty = dirty;
            await Game.EventSystem.Publish(a);
        }
    }
}
