/*
 * Routes inner command 7040 to RankComponentSystem's DIST variant of the rank balance handler,
 * passing the single RankComponent and args.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 收到排名奖励数据
    /// </summary>
    public class CMD_CS2G_RANK_BALANCE_DIST : AInnerCommand
    {
        public override ushort MsgID => 7040;

        public override ETTask<DData> Handle(DData args) => RankComponentSystem.CMD_CS2G_RANK_BALANCE_DIST(SingleComponent<RankComponent>.Instance, args);
    }
}
