/*
 * Handles one-way message 9251 by sending an empty MSG_REGION_REFRESH to the player whose id is
 * read as a long from "id".
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 刷新挑战者
    /// </summary>
    public class MSG_CS2G_GODREGION_REFRESH_HOST : AInnerMessage
    {
        public override ushort MsgID { get => 9251; }

        protected override async ETTask Process(DData args)
        {
            SingleComponent<PlayerComponent>.Instance.Send(args.QueryLong("id"), MSGID.MSG_REGION_REFRESH, DData.Empty);
            // Sending is not awaited, so this completed task only gives the async method an await
            // and returns at once.
            await ETTask.CompletedTask;
        }
    }
}
