/*
 * Inner message 7011 goes to ChatComponentSystem's cross chat handler with the single
 * ChatComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 跨服聊天
    /// </summary>
    public class MSG_G2G_CROSS_CHAT : AInnerMessage
    {
        public override ushort MsgID => 7011;

        protected override ETTask Process(DData args) => ChatComponentSystem.MSG_G2G_CROSS_CHAT(SingleComponent<ChatComponent>.Instance, args);
    }
}
