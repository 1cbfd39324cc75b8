/*
 * Inner message 7023 goes to PlayerComponentSystem's role notice handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色推送通知
    /// </summary>
    public class MSG_G2G_ROLE_NOTICE : AInnerMessage
    {
        public override ushort MsgID => 7023;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_ROLE_NOTICE(SingleComponent<PlayerComponent>.Instance, args);
    }
}
