/*
 * Hands args to ServerStateComponentSystem.MSG_G2C_SERVER_READY on the singleton
 * ServerStateComponent; Process awaits it and sends back no reply data.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 用于告知中心服 游戏服已启动
	/// </summary>
	public class MSG_G2C_SERVER_READY : AInnerMessage
	{
		public override ushort MsgID => 5004;

		protected override async ETTask Process(DData args)
		{
			await ServerStateComponentSystem.MSG_G2C_SERVER_READY(SingleComponent<ServerStateComponent>.Instance, args);
		}
	}
}
