/*
 * Forwards rank count requests unchanged to ZoneRankComponentSystem on the singleton
 * ZoneRankComponent and returns the reply.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_G2CS_RANK_COUNT : AInnerCommand
	{
		public override ushort MsgID => 9007;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneRankComponentSystem.CMD_G2CS_RANK_COUNT(SingleComponent<ZoneRankComponent>.Instance, args);
		}
	}
}
