/*
 * Hands args unchanged to ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_AROUND on the singleton
 * ZoneRankComponent and returns whatever reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 查询自己名次和自己附近名次的玩家信息
    /// </summary>
    public class CMD_G2CS_RANK_QUERY_AROUND : AInnerCommand
    {
        public override ushort MsgID => 9026;

        public override async ETTask<DData> Handle(DData args)
        {
            return await ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_AROUND(SingleComponent<ZoneRankComponent>.Instance, args);
        }
    }
}
