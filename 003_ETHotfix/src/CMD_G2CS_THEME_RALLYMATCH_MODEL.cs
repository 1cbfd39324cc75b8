/*
 * Routes rally match model requests to ZoneThemeComponentSystem on the singleton
 * ZoneThemeComponent and returns its DData reply as is.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class CMD_G2CS_THEME_RALLYMATCH_MODEL : AInnerCommand
	{
		public override ushort MsgID => 12005;

		public override async ETTask<DData> Handle(DData args)
		{
			return await ZoneThemeComponentSystem.CMD_G2CS_THEME_RALLYMATCH_MODEL(SingleComponent<ZoneThemeComponent>.Instance, args);
		}
	}
}
