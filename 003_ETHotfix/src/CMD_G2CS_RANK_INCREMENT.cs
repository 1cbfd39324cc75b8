/*
 * Forwards rank increment requests to ZoneRankComponentSystem on the singleton ZoneRankComponent
 * and returns its reply unchanged.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_INCREMENT : AInnerCommand
	{
		public override ushort MsgID => 9016;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_INCREMENT(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
