/*
 * Handles inner command 3006 by awaiting WebAdminSystem.Audit with the action name
 * "SendMailRoleAttach" and the request, then returning its reply.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_P2M_EMAIL_HIVE : AInnerCommand
    {
        public override ushort MsgID { get => 3006; }

        public override async ETTask<DData> Handle(DData args)
        {
             return await WebAdminSystem.Audit(
                 SingleComponent<WebAdminComponent>.Instance, "SendMailRoleAttach",args);
        }
    }
}
