/*
 * Passes args to ZoneWorldSystem.MSG_G2CS_WORLD_LOAD_DATA on the singleton ZoneWorldComponent and
 * produces no reply data.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_WORLD_LOAD_DATA : AInnerMessage
	{
		public override ushort MsgID => 9021;

		protected override async ETTask Process(DData args)
		{
			await ZoneWorldSystem.MSG_G2CS_WORLD_LOAD_DATA(SingleComponent<ZoneWorldComponent>.Instance, args);
		}
	}
}
