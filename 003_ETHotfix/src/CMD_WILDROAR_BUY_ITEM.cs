/*
 * Handles message 9154 for a legion command by passing the role and arguments to
 * WildRoarComponentSystem's buy-item handler on the shared component.
 */
using ETModel;
namespace ETHotfix
{
    [Message(9154)]
    public class CMD_WILDROAR_BUY_ITEM : LegionCommand
    {
        public override ushort GetMsgID()
        {
            return 9154;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return WildRoarComponentSystem.CMD_WILDROAR_BUY_ITEM(SingleComponent<WildRoarComponent>.Instance, role, args);
        }
    }
}
