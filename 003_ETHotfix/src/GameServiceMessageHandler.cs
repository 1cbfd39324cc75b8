/*
 * Handles a one-way service message on the game server, so no reply is ever sent. The message is
 * dropped with a warning when the app is not ready or no proxy exists for the service. Otherwise
 * its data is decoded and passed to the proxy, and any exception is logged.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 游戏服服务消息
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class GameServiceMessageHandler : AMHandler<GameServiceMessage>
    {
        protected override async ETTask Run(Session session, GameServiceMessage message)
        {
            // Unlike the request handlers, this check has no AllServer exemption.
            if (!App.IsReady)
            {
                Log.Warning($"Game server({App.Name}/{App.AppId}) is not ready when handle message({message.MsgId}) of" +
                            $" service({message.Service}), with args: {DData.FromBytes(message.Data)}");
                return;
            }
            var proxy = SingleComponent<PlayServiceComponent>.Instance.GetProxy(message.Service);
            if (proxy == null)
            {
                Log.Warning($"Area service can't find proxy({message.Service}) of message({message.MsgId})");
                return;
            }
            try
            {
                var msgId = message.MsgId;
                var args = DData.FromBytes(message.Data);
                // Whatever Invoke returns is discarded, because a one-way message has no response
                // to fill.
                await proxy.Invoke(msgId, args);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
