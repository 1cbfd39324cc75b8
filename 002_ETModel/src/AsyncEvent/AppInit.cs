/*
 * Wraps a progress report in a new AppInit event and publishes it on the global event system. It
 * returns Publish's ETTask so the caller can await the handlers.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 服务器初始化完成事件
    /// </summary>
    public class AppInit
    {
        public ProgressReport Report;
        public static ETTask Publish(ProgressReport report)
        {
            var o = new AppInit();
            o.Report = report;
            return Game.EventSystem.Publish(o);
        }
    }
}
