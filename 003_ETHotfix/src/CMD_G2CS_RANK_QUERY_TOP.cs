/*
 * Hands args unchanged to ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_TOP on the singleton
 * ZoneRankComponent and returns its reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 查询排行榜
    /// </summary>
	public class CMD_G2CS_RANK_QUERY_TOP : AInnerCommand
	{
		public override ushort MsgID => 9012;
		
		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_TOP(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
