/*
 * Forwards figure queries unchanged to ZoneFigureComponentSystem on the singleton
 * ZoneFigureComponent and returns its reply.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class CMD_G2CS_QUERY_FIGURES : AInnerCommand
	{
		public override ushort MsgID => 9002;
		
		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneFigureComponentSystem.CMD_G2CS_QUERY_FIGURES(SingleComponent<ZoneFigureComponent>.Instance, args);
		}
	}
}
