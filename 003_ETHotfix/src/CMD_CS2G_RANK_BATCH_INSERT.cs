/*
 * Routes inner command 7038 to RankComponentSystem's batch insert handler, passing the single
 * RankComponent and the incoming args.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 收到排行信息
    /// </summary>
    public class CMD_CS2G_RANK_BATCH_INSERT : AInnerCommand
    {
        public override ushort MsgID => 7038;

        public override ETTask<DData> Handle(DData args) => RankComponentSystem.CMD_CS2G_RANK_BATCH_INSERT(SingleComponent<RankComponent>.Instance, args);
    }
}
