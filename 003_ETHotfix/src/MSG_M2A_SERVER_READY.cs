/*
 * Handles one-way message 1004 by passing its arguments to ServerStateComponentSystem on the
 * shared ServerStateComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_M2A_SERVER_READY : AInnerMessage
    {
        public override ushort MsgID { get => 1004; }

        protected override ETTask Process(DData args)
        {
             return ServerStateComponentSystem.MSG_M2A_SERVER_READY(
                 SingleComponent<ServerStateComponent>.Instance, args);
        }
    }
}
