/*
 * Inner message 7021 goes to PlayerComponentSystem's server horn handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 服务器消息（不落库）
    /// </summary>
    public class MSG_G2G_HORN_SERVER : AInnerMessage
    {
        public override ushort MsgID => 7021;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_HORN_SERVER(SingleComponent<PlayerComponent>.Instance, args);
    }
}
