/*
 * On the cross server, forwards a relay message as a one-way InnerMessage to the game server of
 * DistId, which is found through GameServerConfigCategory.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.CrossServer)]
    public class RelayMessageHandler: AMHandler<RelayMessage>
    {
        protected override async ETTask Run(Session session, RelayMessage message)
        {
            try
            {
                // If GetDist returns null, reading InnerIPPort throws. That is caught below like a
                // send failure, so the message is lost with only a log entry.
                App.GetSession(((AServerConfig)GameServerConfigCategory.Instance.GetDist(message.DistId)).InnerIPPort).Send(new InnerMessage
                {
                    MsgId = message.MsgId,
                    Data = message.Data
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
