/*
 * Wraps a progress report in a new AppStart event and publishes it on the global event system. It
 * returns Publish's ETTask so the caller can await the handlers.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 服务器启动事件
    /// </summary>
    public class AppStart
    {
        public ProgressReport Report;
        public static ETTask Publish(ProgressReport report)
        {
            var o = new AppStart();
            o.Report = report;
            return Game.EventSystem.Publish(o);
        }
    }
}
