/*
 * Routes inner command 7034 to BattleRecordSystem's battle log query, passing the single
 * BattleRecordComponent and args.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2G_QUERY_BATTLE_LOG : AInnerCommand
    {
        public override ushort MsgID => 7034;

        public override ETTask<DData> Handle(DData args) => BattleRecordSystem.CMD_G2G_QUERY_BATTLE_LOG(SingleComponent<BattleRecordComponent>.Instance, args);
    }
}
