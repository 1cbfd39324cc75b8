/*
 * Handles inner command 1002 by querying state from the shared ServerStateComponent; the request
 * arguments are not read at all.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_M2A_QUERY_STATE : AInnerCommand
    {
        public override ushort MsgID { get => 1002; }

        public override ETTask<DData> Handle(DData args)
        {
             return ServerStateComponentSystem.CMD_QUERY_STATE( SingleComponent<ServerStateComponent>.Instance);
        }
    }
}
