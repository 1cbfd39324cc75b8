/*
 * Zone-role command 7104 passes the Role and me values supplied by AInnerZoneRoleCommand, plus
 * args, to FriendComponentSystem's point handler.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 友情点
    /// </summary>
    public class CMD_G2G_FRIEND_POINT : AInnerZoneRoleCommand
    {
        public override ushort MsgID => 7104;

        protected override ETTask<DData> Process(Role role, string me, DData args) => FriendComponentSystem.CMD_G2G_FRIEND_POINT(SingleComponent<FriendComponent>.Instance, role, me, args);
    }
}
