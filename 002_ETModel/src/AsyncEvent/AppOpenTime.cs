/*
 * Publishes a new, field-less AppOpenTime event on the global event system and returns Publish's
 * ETTask.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 开机事件(游戏服运营时间)
    /// </summary>
    public class AppOpenTime
    {
        public static ETTask Publish()
        {
            var o = new AppOpenTime();
            return Game.EventSystem.Publish(o);
        }
    }
}
