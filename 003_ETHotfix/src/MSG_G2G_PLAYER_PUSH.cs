/*
 * Inner message 7016 goes to PlayerComponentSystem's player push handler with the single
 * PlayerComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 玩家推送消息
    /// </summary>
    public class MSG_G2G_PLAYER_PUSH : AInnerMessage
    {
        public override ushort MsgID => 7016;

        protected override ETTask Process(DData args) => PlayerComponentSystem.MSG_G2G_PLAYER_PUSH(SingleComponent<PlayerComponent>.Instance, args);
    }
}
