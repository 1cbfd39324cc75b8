/*
 * Routes score-range rank queries unchanged to ZoneRankComponentSystem on the singleton
 * ZoneRankComponent and returns its reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_QUERY_RANGE_BY_SCORE : AInnerCommand
	{
		public override ushort MsgID => 9011;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY_RANGE_BY_SCORE(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
