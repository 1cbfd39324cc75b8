/*
 * Inner message 7024 goes to PlayerComponentSystem's role confirm handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色推送询问
    /// </summary>
    public class MSG_G2G_ROLE_CONFIRM : AInnerMessage
    {
        public override ushort MsgID => 7024;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_ROLE_CONFIRM(SingleComponent<PlayerComponent>.Instance, args);
    }
}
