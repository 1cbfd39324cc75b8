/*
 * Zone-role command 7103 passes the Role and me values supplied by AInnerZoneRoleCommand, plus
 * args, to FriendComponentSystem's unbind handler.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 解除绑定
    /// </summary>
    public class CMD_G2G_FRIEND_UNBIND : AInnerZoneRoleCommand
    {
        public override ushort MsgID => 7103;

        protected override ETTask<DData> Process(Role role, string me, DData args) => FriendComponentSystem.CMD_G2G_FRIEND_UNBIND(SingleComponent<FriendComponent>.Instance, role, me, args);
    }
}
