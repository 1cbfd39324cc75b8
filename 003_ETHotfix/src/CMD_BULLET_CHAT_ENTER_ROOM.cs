/*
 * Handles message 1222 by passing the role and arguments to BulletChatComponentSystem's enter-room
 * handler on the shared BulletChatComponent.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_BULLET_CHAT_ENTER_ROOM : RoleCommand
    {
        public override ushort GetMsgID() { return 1222; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return BulletChatComponentSystem.CMD_BULLET_CHAT_ENTER_ROOM(SingleComponent<BulletChatComponent>.Instance, role,args);
        }
    }
}
