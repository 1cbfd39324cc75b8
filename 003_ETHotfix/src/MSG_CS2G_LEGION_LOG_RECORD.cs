/*
 * Inner message 7029 goes to LegionSystem's legion log handler with the single LegionComponent; no
 * DData reply.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_CS2G_LEGION_LOG_RECORD : AInnerMessage
    {
        public override ushort MsgID => 7029;

        protected override ETTask Process(DData args) => LegionSystem.MSG_CS2G_LEGION_LOG_RECORD(SingleComponent<LegionComponent>.Instance, args);
    }
}
