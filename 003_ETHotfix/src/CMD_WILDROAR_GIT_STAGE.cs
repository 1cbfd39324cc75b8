/*
 * Handles message 9152 for a legion command by passing the role and arguments to
 * WildRoarComponentSystem's CMD_WILDROAR_GIT_STAGE handler on the shared component.
 */
using ETModel;
namespace ETHotfix
{
    [Message(9152)]
    public class CMD_WILDROAR_GIT_STAGE : LegionCommand
    {
        public override ushort GetMsgID()
        {
            return 9152;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return WildRoarComponentSystem.CMD_WILDROAR_GIT_STAGE(SingleComponent<WildRoarComponent>.Instance, role, args);
        }
    }
}
