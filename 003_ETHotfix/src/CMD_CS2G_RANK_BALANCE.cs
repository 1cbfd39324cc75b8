/*
 * Routes inner command 7039 to RankComponentSystem's rank balance handler with the single
 * RankComponent and the incoming args.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 收到排名奖励数据
    /// </summary>
    public class CMD_CS2G_RANK_BALANCE : AInnerCommand
    {
        public override ushort MsgID => 7039;

        public override ETTask<DData> Handle(DData args) => RankComponentSystem.CMD_CS2G_RANK_BALANCE(SingleComponent<RankComponent>.Instance, args);
    }
}
