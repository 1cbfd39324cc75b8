/*
 * Zone-role command 7102 passes the Role and me values supplied by AInnerZoneRoleCommand, plus
 * args, to FriendComponentSystem's bind handler.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 申请回复
    /// </summary>
    public class CMD_G2G_FRIEND_BIND : AInnerZoneRoleCommand
    {
        public override ushort MsgID => 7102;

        protected override ETTask<DData> Process(Role role, string me, DData args) => FriendComponentSystem.CMD_G2G_FRIEND_BIND(SingleComponent<FriendComponent>.Instance, role, me, args);
    }
}
