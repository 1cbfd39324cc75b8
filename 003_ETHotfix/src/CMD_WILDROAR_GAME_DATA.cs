/*
 * Handles message 9151 for a legion command by passing the role and arguments to
 * WildRoarComponentSystem's game-data handler on the shared component.
 */
using ETModel;
namespace ETHotfix
{
    [Message(9151)]
    public class CMD_WILDROAR_GAME_DATA : LegionCommand
    {
        public override ushort GetMsgID()
        {
            return 9151;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return WildRoarComponentSystem.CMD_WILDROAR_GAME_DATA(SingleComponent<WildRoarComponent>.Instance, role, args);
        }
    }
}
