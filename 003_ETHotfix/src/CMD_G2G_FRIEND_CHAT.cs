/*
 * Zone-role command 7106 passes the Role and me values supplied by AInnerZoneRoleCommand, plus
 * args, to FriendComponentSystem's chat handler.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 私聊
    /// </summary>
    public class CMD_G2G_FRIEND_CHAT : AInnerZoneRoleCommand
    {
        public override ushort MsgID => 7106;

        protected override ETTask<DData> Process(Role role, string me, DData args) => FriendComponentSystem.CMD_G2G_FRIEND_CHAT(SingleComponent<FriendComponent>.Instance, role, me, args);
    }
}
