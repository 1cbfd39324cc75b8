/*
 * Handles message 1224 by passing the role and arguments to BulletChatComponentSystem's send
 * handler on the shared BulletChatComponent.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_BULLET_CHAT_SEND : RoleCommand
    {
        public override ushort GetMsgID() { return 1224; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return BulletChatComponentSystem.CMD_BULLET_CHAT_SEND(SingleComponent<BulletChatComponent>.Instance, role, args);
        }
    }
}
