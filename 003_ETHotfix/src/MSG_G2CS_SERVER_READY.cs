/*
 * Passes args to ServerStateComponentSystem.MSG_G2CS_SERVER_READY on the singleton
 * ServerStateComponent; as a message it returns no reply data.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	public class MSG_G2CS_SERVER_READY : AInnerMessage
	{
		public override ushort MsgID => 9001;

		protected override async ETTask Process(DData args)
		{
			await ServerStateComponentSystem.MSG_G2CS_SERVER_READY(SingleComponent<ServerStateComponent>.Instance, args);
		}
	}
}
