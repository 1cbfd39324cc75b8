/*
 * Routes boss damage sync requests to ZoneThemeComponentSystem on the singleton ZoneThemeComponent
 * and returns its DData reply as is.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class CMD_G2CS_THEME_BOSS_SYNC_DAMAGE : AInnerCommand
	{
		public override ushort MsgID => 12011;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneThemeComponentSystem.CMD_G2CS_THEME_BOSS_SYNC_DAMAGE(SingleComponent<ZoneThemeComponent>.Instance, args);
		}
	}
}
