/*
 * Handles inner command 1006 by passing the "cmd" string, or null if absent, and the "args" data
 * to WebAdminSystem.Request on the shared WebAdminComponent.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_A2M_ADMIN_OPER : AInnerCommand
    {
        public override ushort MsgID { get => 1006; }

        public override ETTask<DData> Handle(DData args)
        {
             return WebAdminSystem.Request(
                 SingleComponent<WebAdminComponent>.Instance, args.QueryString("cmd",null), args.QueryData("args"));
        }
    }
}
