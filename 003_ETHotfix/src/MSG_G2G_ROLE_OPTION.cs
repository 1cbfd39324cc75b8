/*
 * Inner message 7025 goes to PlayerComponentSystem's role option handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色推送选择
    /// </summary>
    public class MSG_G2G_ROLE_OPTION : AInnerMessage
    {
        public override ushort MsgID => 7025;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_ROLE_OPTION(SingleComponent<PlayerComponent>.Instance, args);
    }
}
