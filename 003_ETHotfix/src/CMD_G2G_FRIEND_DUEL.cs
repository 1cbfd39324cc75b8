/*
 * Unlike the role-based friend commands, 7105 derives from AInnerCommand and passes only args and
 * FriendComponent to the duel handler.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 伙伴切磋
    /// </summary>
    public class CMD_G2G_FRIEND_DUEL : AInnerCommand
    {
        public override ushort MsgID => 7105;

        public override ETTask<DData> Handle(DData args) => FriendComponentSystem.CMD_G2G_FRIEND_DUEL(SingleComponent<FriendComponent>.Instance, args);
    }
}
