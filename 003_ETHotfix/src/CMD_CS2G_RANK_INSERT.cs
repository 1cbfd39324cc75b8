/*
 * Routes inner command 7037 to RankComponentSystem's single-entry insert handler with the single
 * RankComponent and the incoming args.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 收到排行信息
    /// </summary>
    public class CMD_CS2G_RANK_INSERT : AInnerCommand
    {
        public override ushort MsgID => 7037;

        public override ETTask<DData> Handle(DData args) => RankComponentSystem.CMD_CS2G_RANK_INSERT(SingleComponent<RankComponent>.Instance, args);
    }
}
