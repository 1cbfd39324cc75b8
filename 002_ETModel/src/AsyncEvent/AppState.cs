/*
 * Wraps an integer state in a new AppState event and publishes it on the global event system,
 * returning Publish's ETTask.
 */
namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 服务器状态改变事件
    /// </summary>
    public class AppState
    {
        public int State;
        public static ETTask Publish(int state)
        {
            var o = new AppState();
            o.State = state;
            return Game.EventSystem.Publish(o);
        }
    }
}
