/*
 * Publishes a new, field-less AppUnload event on the global event system and returns Publish's
 * ETTask.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 热更卸载事件
    /// </summary>
    public class AppUnload
    {
        public static ETTask Publish()
        {
            var o = new AppUnload();
            return Game.EventSystem.Publish(o);
        }
    }
}
