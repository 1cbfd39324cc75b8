/*
 * Passes PVP power updates in args to ZoneFigureComponentSystem on the singleton
 * ZoneFigureComponent and produces no reply data.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_UPDATE_PVP_POWER : AInnerMessage
	{
		public override ushort MsgID => 9020;

		protected override async ETTask Process(DData args)
		{
			await ZoneFigureComponentSystem.MSG_G2CS_UPDATE_PVP_POWER(SingleComponent<ZoneFigureComponent>.Instance, args);
		}
	}
}
