/*
 * Zone-role command 7101 passes the Role and me values supplied by AInnerZoneRoleCommand, plus
 * args, to FriendComponentSystem's apply handler.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 申请请求
    /// </summary>
    public class CMD_G2G_FRIEND_APPLY : AInnerZoneRoleCommand
    {
        public override ushort MsgID => 7101;

        protected override ETTask<DData> Process(Role role, string me, DData args) => FriendComponentSystem.CMD_G2G_FRIEND_APPLY(SingleComponent<FriendComponent>.Instance, role, me, args);
    }
}
