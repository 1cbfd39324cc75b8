/*
 * Handles message 1223 by passing the role and arguments to BulletChatComponentSystem's leave-room
 * handler on the shared BulletChatComponent.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_BULLET_CHAT_LEAVE_ROOM : RoleCommand
    {
        public override ushort GetMsgID() { return 1223; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return BulletChatComponentSystem.CMD_BULLET_CHAT_LEAVE_ROOM(SingleComponent<BulletChatComponent>.Instance, role, args);
        }
    }
}
