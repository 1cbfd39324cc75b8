/*
 * Inner message 7020 goes to PlayerComponentSystem's role horn handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色消息（不落库）
    /// </summary>
    public class MSG_G2G_HORN_ROLE : AInnerMessage
    {
        public override ushort MsgID => 7020;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_HORN_ROLE(SingleComponent<PlayerComponent>.Instance, args);
    }
}
