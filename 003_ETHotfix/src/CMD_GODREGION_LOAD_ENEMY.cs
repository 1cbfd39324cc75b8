/*
 * Handles message 8009 for a role by passing the role and arguments to CastlePeakSystem's
 * load-enemy handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8009)]
    public class CMD_GODREGION_LOAD_ENEMY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8009;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_LOAD_ENEMY(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
