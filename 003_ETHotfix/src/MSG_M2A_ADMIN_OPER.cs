/*
 * Handles one-way message 1007 with the same AdminSystem.Handle call as command 1005, awaiting it
 * and discarding its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_M2A_ADMIN_OPER : AInnerMessage
    {
        public override ushort MsgID { get => 1007; }

        protected override async ETTask Process(DData args)
        {
             await AdminSystem.Handle(
                 SingleComponent<AdminComponent>.Instance, args);
        }
    }
}
