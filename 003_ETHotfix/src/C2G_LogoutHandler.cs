/*
 * When a client sends logout, closes the session of the player reached through this session's
 * PlayerProxy; if no such player exists, nothing happens.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.GameServer)]
    public class C2G_LogoutHandler : AMHandler<C2G_Logout>
    {
        protected override async ETTask Run(Session session, C2G_Logout message)
        {
            var player = session.GetComponent<PlayerProxy>()?.Player;
            if (player == null)
            {
                return;
            }
            player.Session?.Close(5);
            await ETTask.CompletedTask;
        }
    }
}
