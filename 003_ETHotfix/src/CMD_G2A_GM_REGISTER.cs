/*
 * Accepts a GM back-office account registration. It passes the account, password, idCard and name
 * query fields to AccountServerComponentSystem.GMRegister and returns that reply.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// GM后台调用 注册账号
	/// </summary>
	public class CMD_G2A_GM_REGISTER : AInnerCommand
	{
		public override ushort MsgID => 2005;

		public override async ETTask<DData> Handle(DData args)
		{
			return await AccountServerComponentSystem.GMRegister(SingleComponent<AccountServerComponent>.Instance, args.QueryString("account"), args.QueryString("password"), args.QueryString("idCard"), args.QueryString("name"));
		}
	}
}
