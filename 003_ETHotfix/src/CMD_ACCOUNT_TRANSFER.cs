/*
 * Handles message 1028 by passing the role and arguments straight to LoginComponentSystem's
 * transfer routine on the single LoginComponent, with no checks of its own.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_ACCOUNT_TRANSFER : RoleCommand
    { 
        public override ushort GetMsgID() { return 1028; }
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LoginComponentSystem.CMD_ACCOUNT_TRANSFER(
                SingleComponent<LoginComponent>.Instance,
                    role, args);
        }
    }
}
