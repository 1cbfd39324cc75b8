/*
 * Handles the one-way form of InnerCommandHandler. It uses the same command lookup and Handle
 * call, but the result is discarded and nothing is replied. Messages that arrive before the app is
 * ready are dropped silently, with no AllServer exemption. An unknown id is logged as a warning.
 * This handler receives the InnerMessage sent by RelayMessageHandler and ZoneRelay2MessageHandler.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 处理内部消息
    /// </summary>
    [MessageHandler(AppType.AllServer)]
    public class InnerMessageHandler: AMHandler<InnerMessage>
    {
        protected override async ETTask Run(Session session, InnerMessage message)
        {
            if (!App.IsReady)
            {
                return;
            }
            var msgId = message.MsgId;
            AInnerCommand command;
            if (!SingleComponent<InnerCommandComponent>.Instance.TryGetValue(msgId, out command))
            {
                Log.Warning($"Can't find handler of inner message({msgId})");
                return;
            }
            try
            {
                var args = DData.FromBytes(message.Data);
                Tracer.Inner.Trace("Handle inner message({0}), with args: {1}", msgId, args);
                await command.Handle((DData)args);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
