/*
 * Builds a new, unpooled HourlyReport holding the current time and the hour. It publishes the
 * event and returns Publish's ETTask for the caller to await.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 整点报时事件
    /// </summary>
    public class HourlyReport
    {
        public long Now;
        public int Hour;
    
        public static ETTask Publish(long now, int hour)
        {
            var o = new HourlyReport();
            o.Now = now;
            o.Hour = hour;
            return Game.EventSystem.Publish(o);
        }
    }
}
