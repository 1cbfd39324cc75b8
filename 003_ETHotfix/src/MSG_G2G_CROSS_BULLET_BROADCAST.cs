/*
 * Inner message 7031 goes to BulletChatComponentSystem's broadcast handler with the single
 * BulletChatComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 跨服弹幕广播
    /// </summary>
    public class MSG_G2G_CROSS_BULLET_BROADCAST : AInnerMessage
    {
        public override ushort MsgID => 7031;

        protected override ETTask Process(DData args) => BulletChatComponentSystem.MSG_G2G_CROSS_BULLET_BROADCAST(SingleComponent<BulletChatComponent>.Instance, args);
    }
}
