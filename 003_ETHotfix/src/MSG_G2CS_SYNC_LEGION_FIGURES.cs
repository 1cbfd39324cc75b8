/*
 * Hands legion figure data in args to ZoneLegionComponentSystem on the singleton
 * ZoneLegionComponent and produces no reply data.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_SYNC_LEGION_FIGURES : AInnerMessage
	{
		public override ushort MsgID => 9015;

		protected override async ETTask Process(DData args)
		{
			await ZoneLegionComponentSystem.MSG_G2CS_SYNC_LEGION_FIGURES(SingleComponent<ZoneLegionComponent>.Instance, args);
		}
	}
}
