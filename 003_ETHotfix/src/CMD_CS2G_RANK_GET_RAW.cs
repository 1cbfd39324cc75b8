/*
 * Routes inner command 7041 to RankComponentSystem's raw rank query, passing the single
 * RankComponent and args.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_RANK_GET_RAW : AInnerCommand
    {
        public override ushort MsgID => 7041;

        public override ETTask<DData> Handle(DData args) => RankComponentSystem.CMD_CS2G_RANK_GET_RAW(SingleComponent<RankComponent>.Instance, args);
    }
}
