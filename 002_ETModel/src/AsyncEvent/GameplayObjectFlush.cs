/*
 * Takes a pooled event and fills it with a gameplay object and its DData dirty set. It awaits
 * publication, and the using declaration disposes the instance only after the handlers complete.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 可游戏化对象刷新通知
    /// </summary>
    public class GameplayObjectFlush : Pool<GameplayObjectFlush>
    {
        public AGameplayObject Data;
        public DData Dirty;

        public static async ETTask Publish(AGameplayObject obj, DData dirty)
        {
            using GameplayObjectFlush a = Pool<GameplayObjectFlush>.Take(true);
            a.Data = obj;
            a.Dirty = dirty;
            await Game.EventSystem.Publish(a);
        }
    }
}
