/*
 * Takes a pooled HeartBeat and fills it with the player and a manual flag. It awaits publication,
 * and the using declaration disposes the instance only after every handler has returned.
 */
using ETModel.Entities;

namespace ETModel.AsyncEvent
{
    /// <summary>
    /// 心跳事件----非常慎用！只是用来处理系统统级的设备监测处理
    /// </summary>
    public class HeartBeat : Pool<HeartBeat>
    {
        public Player Player;
        public bool Manual;
        public static async ETTask Publish(Player player, bool manual)
        {
            using HeartBeat a = Pool<HeartBeat>.Take(true);
            a.Player = player;
            a.Manual = manual;
            await Game.EventSystem.Publish(a);
        }
    }
}
