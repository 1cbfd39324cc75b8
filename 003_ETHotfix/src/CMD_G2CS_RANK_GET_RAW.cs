/*
 * Passes the whole args object to ZoneRankComponentSystem.CMD_G2CS_RANK_GET_RAW on the singleton
 * ZoneRankComponent and returns that reply unchanged.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 向 ZoneServer 获取对应排行榜数据
    /// </summary>
    public class CMD_G2CS_RANK_GET_RAW : AInnerCommand
    {
        public override ushort MsgID => 9025;

        public override async ETTask<DData> Handle(DData args)
        {
            return await ZoneRankComponentSystem.CMD_G2CS_RANK_GET_RAW(SingleComponent<ZoneRankComponent>.Instance, args);
        }
    }
}
