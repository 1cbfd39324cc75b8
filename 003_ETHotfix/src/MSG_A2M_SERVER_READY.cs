/*
 * Handles one-way message 1003 by passing its arguments to ServerStateComponentSystem on the
 * shared ServerStateComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_A2M_SERVER_READY : AInnerMessage
    {
        public override ushort MsgID { get => 1003; }

        protected override ETTask Process(DData args)
        {
             return ServerStateComponentSystem.MSG_A2M_SERVER_READY(
                 SingleComponent<ServerStateComponent>.Instance, args);
        }
    }
}
