/*
 * Handles message 9153 for a legion command by passing the role and arguments to
 * WildRoarComponentSystem's use-item handler on the shared component.
 */
using ETModel;
namespace ETHotfix
{
    [Message(9153)]
    public class CMD_WILDROAR_USE_ITEM : LegionCommand
    {
        public override ushort GetMsgID()
        {
            return 9153;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return WildRoarComponentSystem.CMD_WILDROAR_USE_ITEM(SingleComponent<WildRoarComponent>.Instance, role, args);
        }
    }
}
