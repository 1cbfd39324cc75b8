/*
 * Handles one-way message 9252 by forwarding its full arguments, unchanged, as
 * MSG_GODREGION_REQUEST to the player whose id is read from "id".
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 挑战Bot请求（mq贴不了消息）
    /// </summary>
    public class MSG_CS2G_GODREGION_REQUEST : AInnerMessage
    {
        public override ushort MsgID { get => 9252; }

        protected override async  ETTask Process(DData args)
        {
            SingleComponent<PlayerComponent>.Instance.Send(args.QueryLong("id"), MSGID.MSG_GODREGION_REQUEST, args);
            // The send is not awaited; awaiting a completed task lets the method stay async and
            // finish immediately.
            await ETTask.CompletedTask;
        }
    }
}
