/*
 * Handles inner command 1005 by passing the request to AdminSystem.Handle on the shared
 * AdminComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_M2A_ADMIN_OPER : AInnerCommand
    {
        public override ushort MsgID { get => 1005; }

        public override ETTask<DData> Handle(DData args)
        {
             return AdminSystem.Handle(
                 SingleComponent<AdminComponent>.Instance, args) ;
        }
    }
}
