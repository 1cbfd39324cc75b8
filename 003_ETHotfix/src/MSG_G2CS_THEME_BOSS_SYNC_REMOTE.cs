/*
 * Handles this message as a command: it awaits
 * ZoneThemeComponentSystem.MSG_G2CS_THEME_BOSS_SYNC_REMOTE on the singleton ZoneThemeComponent and
 * returns its DData as the reply.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_THEME_BOSS_SYNC_REMOTE : AInnerCommand
	{
		public override ushort MsgID => 12010;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneThemeComponentSystem.MSG_G2CS_THEME_BOSS_SYNC_REMOTE(SingleComponent<ZoneThemeComponent>.Instance, args);
		}
	}
}
