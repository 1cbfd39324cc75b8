/*
 * Handles message 1029 by passing the role and its arguments unchanged to LoginComponentSystem's
 * bind routine on the single LoginComponent; this handler does no checks of its own.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_ACCOUNT_BIND : RoleCommand
    { 
        public override ushort GetMsgID() { return 1029; }
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LoginComponentSystem.CMD_ACCOUNT_BIND(
                SingleComponent<LoginComponent>.Instance,
                    role, args);
        }
    }
}
