/*
 * Inner message 7030 goes to BulletChatComponentSystem's cross-server bullet chat handler with the
 * single BulletChatComponent; no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 跨服弹幕
    /// </summary>
    public class MSG_G2G_CROSS_BULLET_CHAT : AInnerMessage
    {
        public override ushort MsgID => 7030;

        protected override ETTask Process(DData args) => BulletChatComponentSystem.MSG_G2G_CROSS_BULLET_CHAT(SingleComponent<BulletChatComponent>.Instance, args);
    }
}
