/*
 * Routes rank query requests unchanged to ZoneRankComponentSystem on the singleton
 * ZoneRankComponent and returns the reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_QUERY : AInnerCommand
	{
		public override ushort MsgID => 9008;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_QUERY(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
