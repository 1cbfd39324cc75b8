/*
 * Handles message 1030 by passing the role and arguments unchanged to LoginComponentSystem's
 * unbind-transfer routine on the single LoginComponent, with no checks of its own.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_ACCOUNT_UNBINDTRANSFER : RoleCommand
    { 
        public override ushort GetMsgID() { return 1030; }
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LoginComponentSystem.CMD_ACCOUNT_UNBINDTRANSFER(
                SingleComponent<LoginComponent>.Instance,
                    role, args);
        }
    }
}
