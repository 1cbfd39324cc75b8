/*
 * Hands args unchanged to ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_BOARD on the singleton
 * ZoneRankComponent and returns its reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 查询排行榜排名榜信息
    /// </summary>
	public class CMD_G2CS_RANK_QUERY_BOARD : AInnerCommand
	{
		public override ushort MsgID => 9013;
		
		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_BOARD(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
