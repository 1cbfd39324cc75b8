/*
 * Hands synced figure data in args to ZoneFigureComponentSystem on the singleton
 * ZoneFigureComponent and produces no reply data.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_SYNC_FIGURES : AInnerMessage
	{
		public override ushort MsgID => 9003;

		protected override async ETTask Process(DData args)
		{
			await ZoneFigureComponentSystem.MSG_G2CS_SYNC_FIGURES(SingleComponent<ZoneFigureComponent>.Instance, args);
		}
	}
}
