/*
 * Hands args unchanged to ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_TOP1_BATCH on the singleton
 * ZoneRankComponent and returns whatever it replies.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 查询榜 top1 玩家并查询玩家信息
    /// </summary>
	public class CMD_G2CS_RANK_QUERY_TOP1_BATCH : AInnerCommand
	{
		public override ushort MsgID => 9014;
		
		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_TOP1_BATCH(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
