/*
 * Forwards rank insert requests to ZoneRankComponentSystem on the singleton ZoneRankComponent and
 * returns its reply unchanged.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_INSERT : AInnerCommand
	{
		public override ushort MsgID => 9004;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_INSERT(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
