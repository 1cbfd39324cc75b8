/*
 * Wraps a progress report in a new AppReady event and publishes it on the global event system. It
 * returns Publish's ETTask so the caller can await the handlers.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 服务器启动完成事件
    /// </summary>
    public class AppReady
    {
        public ProgressReport Report;
        public static ETTask Publish(ProgressReport report)
        {
            var o = new AppReady();
            o.Report = report;
            return Game.EventSystem.Publish(o);
        }
    }
}
