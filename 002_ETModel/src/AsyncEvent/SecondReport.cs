/*
 * Takes a SecondReport from the pool, sets its timestamp and awaits publication. The using
 * declaration disposes the instance once the handlers finish.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 秒钟报时事件
    /// </summary>
    public class SecondReport : Pool<SecondReport>
    {
        public long Now;
        public static async ETTask Publish(long now)
        {
            using SecondReport a = Pool<SecondReport>.Take(true);
            a.Now = now;
            await Game.EventSystem.Publish(a); 
        }
    }
}
