/*
 * Wraps a progress report in a new AppReload event and publishes it on the global event system. It
 * returns Publish's ETTask so the caller can await the handlers.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 热更加载事件
    /// </summary>
    public class AppReload
    {
        public ProgressReport Report;
    
        public static ETTask Publish(ProgressReport report)
        {
            var o = new AppReload();
            o.Report = report;
            return Game.EventSystem.Publish(o);
        }
    }
}
