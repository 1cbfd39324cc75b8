/*
 * Handles message 9150 for a legion command by passing the role and arguments to
 * WildRoarComponentSystem's join handler on the shared component.
 */
using ETModel;
namespace ETHotfix
{
    [Message(9150)]
    public class CMD_WILDROAR_JOIN : LegionCommand
    {
        public override ushort GetMsgID()
        {
            return 9150;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return WildRoarComponentSystem.CMD_WILDROAR_JOIN(SingleComponent<WildRoarComponent>.Instance, role, args);
        }
    }
}
