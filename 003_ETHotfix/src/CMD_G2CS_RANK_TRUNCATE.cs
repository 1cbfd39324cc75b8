/*
 * Forwards rank truncate requests to ZoneRankComponentSystem on the singleton ZoneRankComponent
 * and returns its reply unchanged.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_TRUNCATE : AInnerCommand
	{
		public override ushort MsgID => 9023;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_TRUNCATE(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
