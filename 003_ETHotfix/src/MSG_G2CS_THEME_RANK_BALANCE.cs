/*
 * Passes args to ZoneThemeComponentSystem.MSG_G2CS_THEME_RANK_BALANCE on the singleton
 * ZoneThemeComponent as a one-way message with no reply.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_THEME_RANK_BALANCE : AInnerMessage
	{
		public override ushort MsgID => 9017;

		protected override async ETTask Process(DData args)
		{
			await ZoneThemeComponentSystem.MSG_G2CS_THEME_RANK_BALANCE(SingleComponent<ZoneThemeComponent>.Instance, args);
		}
	}
}
