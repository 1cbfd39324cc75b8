/*
 * Passes the whole args object to ZoneRankComponentSystem.CMD_G2CS_RANK_INSERT_RAW on the
 * singleton ZoneRankComponent and returns its reply as is.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 向 ZoneServer 写入排行榜数据
    /// </summary>
    public class CMD_G2CS_RANK_INSERT_RAW : AInnerCommand
    {
        public override ushort MsgID => 9024;

        public override async ETTask<DData> Handle(DData args)
        {
            return await ZoneRankComponentSystem.CMD_G2CS_RANK_INSERT_RAW(SingleComponent<ZoneRankComponent>.Instance, args);
        }
    }
}
