/*
 * Inner message 7019 goes to PlayerComponentSystem's role message handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色推送消息
    /// </summary>
    public class MSG_G2G_ROLE_MESSAGE : AInnerMessage
    {
        public override ushort MsgID => 7019;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_ROLE_MESSAGE(SingleComponent<PlayerComponent>.Instance, args);
    }
}
