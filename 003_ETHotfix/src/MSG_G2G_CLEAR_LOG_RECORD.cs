/*
 * Inner message 7032 goes to LogRecordComponentSystem's clear handler with the single
 * LogRecordComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 新闻纪事清除
    /// </summary>
    public class MSG_G2G_CLEAR_LOG_RECORD : AInnerMessage
    {
        public override ushort MsgID => 7032;

        protected override ETTask Process(DData args) => LogRecordComponentSystem.MSG_G2G_CLEAR_LOG_RECORD(SingleComponent<LogRecordComponent>.Instance, args);
    }
}
