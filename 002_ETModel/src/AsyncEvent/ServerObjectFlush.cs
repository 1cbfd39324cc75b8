/*
 * Takes a pooled event and fills it with a server object and its DData dirty set. It awaits
 * publication, and the using declaration disposes the instance once the handlers finish.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 服务器数据类型刷新通知----可用来存档
    /// </summary>
    public class ServerObjectFlush : Pool<ServerObjectFlush>
    {
        public AServerObject Data;
        public DData Dirty;

        public static async ETTask Publish(AServerObject obj, DData dirty)
        {
            using ServerObjectFlush a = Pool<ServerObjectFlush>.Take(true);
            a.Data = obj;
            a.Dirty = dirty;
            await Game.EventSystem.Publish(a);
        }
    }
}
