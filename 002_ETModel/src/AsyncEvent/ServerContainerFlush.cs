/*
 * Takes a pooled event and fills it with a server container and the DData of its dirty entries. It
 * awaits publication, and the using declaration disposes the instance only after every handler
 * completes.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 容器脏数据发存储通知事件----一般用来存档
    /// </summary>
    public class ServerContainerFlush : Pool<ServerContainerFlush>
    {
        public AServerContainer Data;
        public DData Dirty;

        public static async ETTask Publish(AServerContainer obj, DData dirty)
        {
            using ServerContainerFlush a = Pool<ServerContainerFlush>.Take(true);
            a.Data = obj;
            a.Dirty = dirty;
            await Game.EventSystem.Publish(a);
        }
    }
}
