/*
 * Inner message 7022 goes to LogRecordComponentSystem's log record handler with the single
 * LogRecordComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 日志记录
    /// </summary>
    public class MSG_G2G_LOG_RECORD : AInnerMessage
    {
        public override ushort MsgID => 7022;

        protected override ETTask Process(DData args) => LogRecordComponentSystem.MSG_G2G_LOG_RECORD(SingleComponent<LogRecordComponent>.Instance, args);
    }
}
